/*
 * Loads a particle prefab from Resources under Prefab/particle by enum name, plays it at the given
 * position as a child of this object, and destroys it after time_destroy seconds.
 */
using UnityEngine;

public enum particle_type
{
    fish_hit,
    success,
    fail
}

public class anim_particle : MonoBehaviour
{
    public float time_destroy = 3f;

    public void Play(Vector3 pos, particle_type type)
    {
        GameObject obj = Instantiate(Resources.Load(string.Format("Prefab/particle/{0}", type.ToString()), typeof(GameObject)) as GameObject, pos, Quaternion.identity);
        obj.transform.SetParent(transform);
        obj.GetComponent<ParticleSystem>().Play();
        Destroy(obj, time_destroy);
    }

    public void Play(Vector3 pos, int type)
    {
        // Casts straight to particle_type: 0 is fish_hit, 1 is success and 2 is fail.
        Play(pos, (particle_type)type);
    }
}
