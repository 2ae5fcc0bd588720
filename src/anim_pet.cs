/*
 * Each frame keeps the pet beside the character anchor once the player is loaded. It mirrors the
 * sleeping and fighting flags into Animator bools and fires success, fail and upgrade triggers.
 * The pet is shown only while it is activated. A pet skin change puts the skin's material on every
 * renderer under pet_object.
 */
using UnityEngine;

public class anim_pet : MonoBehaviour
{
    public Animator animator;
    public GameObject pet_object;
    public ParticleSystem particle_lvUp;

    private Vector3 offset;
    private data_skin_element skin_pet;

    private bool _sleeping;
    public bool sleeping
    {
        get { return _sleeping; }
        set
        {
            _sleeping = value;
            animator.SetBool("sleep", value);
        }
    }

    private bool _fighting;
    public bool fighting
    {
        get { return _fighting; }
        set
        {
            _fighting = value;
            animator.SetBool("fight", value);
        }
    }

    private void Awake()
    {
        // Only the starting x is kept as the offset, so the pet stays that far along x from the
        // character anchor while y and z follow the anchor exactly.
        offset = new Vector3(transform.position.x, 0, 0);

        Refresher.UI.AddListener(Refresh_UI);
        Refresher.Skin.AddListener(Refresh_Skin);
    }

    private void LateUpdate()
    {
        if (!player.isLoaded) return;
        if (anim.ins == null) return;

        transform.position = anim.ins.ship.myObj_prefab.pos_character.transform.position + offset;
    }

    public void ResetAndSleep()
    {
        // Clearing pending triggers keeps a queued success or fail from firing after the pet is
        // put to sleep.
        animator.ResetTrigger("success");
        animator.ResetTrigger("fail");
        fighting = false;
        sleeping = true;
    }

    public void fighting_success()
    {
        fighting = false;
        animator.SetTrigger("success");
    }

    public void fighting_fail()
    {
        fighting = false;
        animator.SetTrigger("fail");
    }

    public void Upgrade()
    {
        animator.SetTrigger("upgrade");
        particle_lvUp.Play();
    }

    private void Refresh_UI()
    {
        pet_object.SetActive(player.ins.pet.isActivated);
    }

    private void Refresh_Skin()
    {
        if (skin_pet != player.ins.skin.selected[data_skin.Type.pet])
        {
            skin_pet = player.ins.skin.selected[data_skin.Type.pet];

            // Passing true includes inactive children, so hidden parts also get the new material.
            Renderer[] arr = pet_object.GetComponentsInChildren<Renderer>(true);
            int size = arr.Length;
            for (int i = 0; i < size; i++)
            {
                arr[i].material = skin_pet.material;
            }
        }
    }
}
