/*
 * Aims the turret at a helper point on each late update once player data is loaded. It picks a
 * random nearby point every two to five seconds, or follows the fish hit point during a fight, and
 * eases the helper toward it. Set_Lookat then turns the horizontal pivot only about Y and the
 * vertical pivot only about X.
 */
using UnityEngine;

public class prefab_turret : MonoBehaviour
{
    public Animator animator;
    public Transform look_targeter;
    private Vector3 look_target_pos;
    private float wait_time;

    public Transform trans_hor, trans_ver;


    void Awake()
    {
        look_target_pos = look_targeter.localPosition;
    }

    public void Anim_Play(anim_turret.State state)
    {
        if (animator == null)   return;
        animator.SetTrigger(state.ToString());
    }

    public void Anim_activate(bool active)
    {
        if (animator == null)   return;
        animator.SetBool("activated",active);
    }
    

    void LateUpdate()
    {
        if (!player.isLoaded)
            return;

        if (wait_time <= 0)
        {
            wait_time = Random.Range(2f, 5f);
            look_target_pos = transform.position + Get_random_pos();
        }
        else if (game.ins.state_now == game.state.fight)
        {
            look_target_pos = anim.ins.fish.prefab.pos_hit.position;
        }
        else
            wait_time -= Time.deltaTime;

        look_targeter.position = Vector3.Lerp(look_targeter.position, look_target_pos, Time.deltaTime * 3f);
        Set_Lookat(look_targeter.position);
    }

    void Set_Lookat(Vector3 target_pos)
    {
        Vector3 s = Vector3.zero;
        if (trans_hor != null)
        {
            s = trans_hor.eulerAngles;
            trans_hor.LookAt(target_pos);
            trans_hor.eulerAngles = new Vector3(s.x, trans_hor.eulerAngles.y, s.z);
        }

        if (trans_ver != null)
        {
            s = trans_ver.eulerAngles;
            trans_ver.LookAt(target_pos);
            trans_ver.eulerAngles = new Vector3(trans_ver.eulerAngles.x, s.y, s.z);
        }
    }
    
    Vector3 Get_random_pos()
    {
        // A point within a unit sphere centred 1.2 up and 1.2 forward of the turret.
        return Random.insideUnitSphere + new Vector3(0, 1, 1) * 1.2f;
    }
}
