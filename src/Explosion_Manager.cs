/*
 * Pushes a fixed list of rigidbodies away from a centre object with one explosion force when
 * explode is called.
 */
using UnityEngine;

public class Explosion_Manager : MonoBehaviour {
    public GameObject explosion_center;
    public float force_amount = 500f;
    public float force_radius = 5f;

    public Rigidbody[] objects_to_explode;

    Vector3 initial_position;
    Quaternion initial_rot;

    void Start()
    {
        initial_position = transform.position;
        initial_rot = transform.rotation;
    }

    public void explode()
    {
        foreach (Rigidbody unit in objects_to_explode)
        {
            // Bodies farther than force_radius from the centre get no force, and the push weakens
            // with distance inside it.
            unit.AddExplosionForce(force_amount, explosion_center.transform.position, force_radius);
        }
    }

}
