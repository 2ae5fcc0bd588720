/*
 * Controls the player character model: it follows the ship, plays Animator triggers, wanders while
 * idle, draws the fishing line and applies skin choices. LateUpdate places the model at the ship's
 * character anchor plus a roaming offset, which IE_idle_roam moves while the idle state runs.
 * Refresher events reset the offset, swap skins and toggle the fishing line by game state.
 * Set_Side forwards front and back changes to the current hat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class anim_character : MonoBehaviour
{
    private bool isFront;

    #region variables
    public enum state
    {
        /// <summary>
        /// Member names must match Animator trigger names, because Anim_Play triggers by enum name.
        /// </summary>
        sleep, sleep_to_idle, idle, charge, shot, found, initiate_success, initiate_fail, fight, fight_success, fight_fail, done_success, done_fail, wait_to_idle
    }
    private Vector3 euler_right = Vector3.zero;
    private Vector3 euler_left = new Vector3(0, 180, 0);
    /// <summary>
    /// Roaming offset from the ship anchor; only x changes.
    /// </summary>
    private Vector3 offset = new Vector3();

    /// <summary>
    /// Roaming speed in world units per second.
    /// </summary>
    public float roam_speed = .3f;
    private float offset_target_x;

    public Animator animator;
    private System.Collections.IEnumerator cor_roam;

    private data_skin_element skin_rod;
    private data_skin_element skin_hat;
    private data_skin_element skin_hair;
    private data_skin_element skin_body;

    public SkinnedMeshRenderer rod_front;
    public SkinnedMeshRenderer rod_back;
    public SkinnedMeshRenderer body_front;
    public SkinnedMeshRenderer body_back;

    public Transform hat_parent;
    private GameObject hat_object;
    private prefab_hat hat_prefab;

    public LineRenderer rod_line;
    public Transform rod_position;
    public Vector3 rod_pos_base;

    public ParticleSystem particle_lvUp;

    #endregion

    private void Awake()
    {
        Refresher.Initiate.AddListener(Refresh_Init);
        Refresher.UI.AddListener(Refresh_UI);
        Refresher.Skin.AddListener(Refresh_Skin);
    }

    private void LateUpdate()
    {
        if (!player.isLoaded) return;
        if (anim.ins == null) return;

        // Runs in LateUpdate so it uses the anchor's position after this frame's Update calls.
        transform.position = anim.ins.ship.myObj_prefab.pos_character.transform.position + offset;

        if (rod_line.enabled)
        {
            rod_line.SetPosition(0, rod_position.position);
            // The line ends at the hooked fish's rod point when a fish prefab exists, and at the
            // fixed rod_pos_base otherwise.
            if (anim.ins.fish.prefab != null) rod_line.SetPosition(1, anim.ins.fish.prefab.pos_rod.position);
            else rod_line.SetPosition(1, rod_pos_base);
        }
    }

    public void Set_Side(bool isFront)
    {
        // Acts only on a change, so the hat is refreshed once per flip.
        if(this.isFront != isFront)
        {
            this.isFront = isFront;
            if(hat_prefab != null)
            {
                hat_prefab.Refresh_Side(isFront);
            }
        }
    }

    private void LookAt(Vector3 target)
    {
        LookAt(target.x);
    }

    private void LookAt(float target)
    {
        // Faces right when the target is at or to the right of the current offset, and otherwise
        // turns 180 degrees about Y.
        transform.eulerAngles = target >= offset.x ? euler_right : euler_left;
    }

    public void Anim_Play(state animation)
    {
        animator.SetTrigger(animation.ToString());

        // Entering idle restarts the roam coroutine. Any other state stops it, holds the character
        // where it stands and turns it toward x = 0.
        if (animation == state.idle)
        {
            if (cor_roam != null)
                StopCoroutine(cor_roam);

            cor_roam = IE_idle_roam();
            StartCoroutine(cor_roam);
        }
        else
        {
            if (cor_roam != null)
            {
                StopCoroutine(cor_roam);
                cor_roam = null;
            }

            offset_target_x = offset.x;
            LookAt(0f);
        }
    }

    public float Anim_Length
    {
        get
        {
            // Length of the first clip playing on layer 0, so at least one clip must be playing
            // there.
            AnimatorClipInfo[] clipInfo = animator.GetCurrentAnimatorClipInfo(0);
            return clipInfo[0].clip.length;            
        }
    }

    public void Anim_Set_tps(float num)
    {
        animator.SetFloat("tps", num);
    }

    public void Anim_Set_charge(float num)
    {
        animator.SetFloat("charge_rate", num);
    }

    private void Refresh_Init()
    {
        // Puts the character back on the anchor at initiation.
        offset_target_x = 0f;
        offset = new Vector3();
    }

    private IEnumerator IE_idle_roam()
    {
        offset_target_x = offset.x;

        while (true)
        {
            animator.SetBool("walk", false);
            yield return new WaitForSeconds(Random.Range(2f, 5f));

            // Targets lie within 1.6 units either side of the anchor.
            offset_target_x = Random.Range(-1.6f, 1.6f);

            animator.SetBool("walk", true);
            LookAt(offset_target_x);
            int dir = offset_target_x < offset.x ? -1 : 1;


            // At 60 fps and speed 0.3 each frame moves 0.005, so a 1.2 unit walk takes about 4
            // seconds. The last step snaps to the target so the exact comparison ends the loop.
            while (offset_target_x != offset.x)
            {
                float move = Time.deltaTime * roam_speed;
                if (Mathf.Abs(offset_target_x - offset.x) > move)
                {
                    offset.x += dir * move;
                }
                else
                {
                    offset.x = offset_target_x;
                }
                yield return null;
            }
        }
    }

    private void Refresh_Skin()
    {
        // Each slot is touched only when the selected skin differs from the one cached here.
        if(skin_rod != player.ins.skin.selected[data_skin.Type.rod])
        {
            skin_rod = player.ins.skin.selected[data_skin.Type.rod];
            rod_front.material = skin_rod.material;
            rod_back.material = skin_rod.material;
        }

        if (skin_hat != player.ins.skin.selected[data_skin.Type.hat])
        {
            skin_hat = player.ins.skin.selected[data_skin.Type.hat];

            // The old hat is destroyed even when the new skin has no prefab.
            if (hat_object != null) Destroy(hat_object);

            if (skin_hat.prefab != null)
            {
                hat_object = Instantiate(skin_hat.prefab);
                hat_object.transform.SetParent(hat_parent);
                hat_object.transform.localPosition = Vector3.zero;
                hat_object.transform.localEulerAngles = Vector3.zero;
                hat_prefab = hat_object.GetComponent<prefab_hat>();
                // The new hat takes the current side at once.
                hat_prefab.Refresh_Side(isFront);
            }
        }

        // Renderer.materials returns copies, so slots are edited in these arrays and assigned back
        // at the end.
        Material[] front = body_front.materials;
        Material[] back = body_back.materials;

        // Material slot 1 holds the hair and slot 2 the body; the back body uses material_sub.
        if (skin_hair != player.ins.skin.selected[data_skin.Type.hair])
        {
            skin_hair = player.ins.skin.selected[data_skin.Type.hair];
            front[1] = skin_hair.material;
            back[1] = skin_hair.material;
        }


        if (skin_body != player.ins.skin.selected[data_skin.Type.body])
        {
            skin_body = player.ins.skin.selected[data_skin.Type.body];
            front[2] = skin_body.material;
            back[2] = skin_body.material_sub;
        }

        body_front.materials = front;
        body_back.materials = back;
    }

    ArrayList _rod_states;
    /// <summary>
    /// Game states in which the fishing line is shown, built on first use.
    /// </summary>
    ArrayList rod_states {
        get {
            if(_rod_states == null)
            {
                _rod_states = new ArrayList();
                _rod_states.Add(game.state.wait);
                _rod_states.Add(game.state.found);
                _rod_states.Add(game.state.fight);
                _rod_states.Add(game.state.fightDone);
                _rod_states.Add(game.state.initiate);
            }

            return _rod_states;
        }
    }
    private void Refresh_UI()
    {
        // Runs on every UI refresh, so the line appears and disappears with the game state.
        rod_line.enabled = rod_states.Contains(game.ins.state_now);
    }
}
