/*
 * Holds one fish model under this object. Set_Fish replaces any previous model with a fresh
 * instance of the fish's prefab, placed at the local origin. The animation methods send triggers
 * to that instance's Animator and do nothing while no fish is set.
 */
using UnityEngine;

public class anim_fish : MonoBehaviour
{
    public enum state
    {
        idle, auto_success, auto_fail, initiate_fight, fight, fight_success, fight_fail
    }

    public ParticleSystem particle_water;
    public ParticleSystem particle_water_cam;

    public prefab_fish prefab { get; private set; }
    private GameObject fish_object;
    private Animator animator;

    public void Set_Fish(data_fish_element fish)
    {
        // Removing the old model first keeps only one model child at a time.
        UnSet_Fish();

        fish_object = Instantiate(fish.prefab);
        fish_object.transform.SetParent(transform);
        fish_object.transform.localPosition = Vector3.zero;
        fish_object.transform.localEulerAngles = Vector3.zero;

        prefab = fish_object.GetComponent<prefab_fish>();
        animator = fish_object.GetComponent<Animator>();
    }

    public void UnSet_Fish()
    {
        if (fish_object != null) Destroy(fish_object);

        fish_object = null;
        prefab = null;
        animator = null;
    }

    public void Anim_Play(state animation)
    {
        if (animator == null) return;
        // The trigger name is the enum name as written, e.g. state.fight sets "fight".
        animator.SetTrigger(animation.ToString());
    }

    public void Anim_Touch()
    {
        if (animator == null) return;
        animator.SetTrigger("touch");
    }

    public float Anim_Length
    {
        get
        {
            // Without a fish the length is 0; otherwise it is the length of the first clip on
            // layer 0.
            if (animator == null) return 0;
            AnimatorClipInfo[] clipInfo = animator.GetCurrentAnimatorClipInfo(0);
            return clipInfo[0].clip.length;
        }
    }

    public void Play_Particle_Water(bool play)
    {
        if (play) particle_water.Play();
        else particle_water.Stop();
    }
}
