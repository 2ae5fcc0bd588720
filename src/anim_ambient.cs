/*
 * Drives the background Animator and weather particles from the ship's position and the play time
 * elapsed. Every Sec and Initiate refresh picks one environment state in a fixed priority and
 * applies it through a State_ method. Each of those methods sets all five Animator flags and all
 * three particle systems. Set_LockState freezes a chosen state and time, and the refreshes are
 * skipped until Unset_LockState clears it.
 */
using UnityEngine;

public class anim_ambient : MonoBehaviour
{
    public Animator myAnim;

    public Rect rect_foggy;
    public Rect rect_cold;
    public Rect rect_dark;
    public Rect rect_endplace;

    public ParticleSystem particle_coldfog;
    public ParticleSystem particle_dark;
    public ParticleSystem particle_snow;

    /// <summary>
    /// Length of one day-night cycle, in play-time seconds.
    /// </summary>
    public float time_day = 1800f;

    /// <summary>
    /// Any value other than off makes Refresh_Sec skip, which keeps the state Set_LockState chose.
    /// </summary>
    public LockState lockState { get; private set; }
    public enum LockState
    {
        off, normal, legend, foggy, cold, dark, dimension, snow
    }

    private void Awake()
    {
        Refresher.Sec.AddListener(Refresh_Sec);
        Refresher.Initiate.AddListener(Refresh_Sec);
        lockState = LockState.off;
    }

        /// <summary>
        /// Each State_ method writes every flag and particle system, so nothing from the previous
        /// state lingers, and at most one flag is true.
        /// </summary>
        void State_Normal()
    {
        myAnim.SetBool("legend", false);
        myAnim.SetBool("end", false);
        myAnim.SetBool("foggy", false);
        myAnim.SetBool("cold", false);
        myAnim.SetBool("dark", false);
        particle_coldfog.Stop();
        particle_snow.Stop();
        particle_dark.Stop();
    }

    void State_Legend()
    {
        myAnim.SetBool("legend", true);
        myAnim.SetBool("end", false);
        myAnim.SetBool("foggy", false);
        myAnim.SetBool("cold", false);
        myAnim.SetBool("dark", false);
        particle_coldfog.Stop();
        particle_snow.Stop();
        particle_dark.Play();
    }

    void State_Foggy()
    {
        myAnim.SetBool("legend", false);
        myAnim.SetBool("end", false);
        myAnim.SetBool("foggy", true);
        myAnim.SetBool("cold", false);
        myAnim.SetBool("dark", false);
        particle_coldfog.Stop();
        particle_snow.Stop();
        particle_dark.Stop();
    }

    void State_Cold()
    {
        myAnim.SetBool("legend", false);
        myAnim.SetBool("end", false);
        myAnim.SetBool("foggy", false);
        myAnim.SetBool("cold", true);
        myAnim.SetBool("dark", false);
        particle_coldfog.Play();
        particle_snow.Stop();
        particle_dark.Stop();
    }

    void State_Dark()
    {
        myAnim.SetBool("legend", false);
        myAnim.SetBool("end", false);
        myAnim.SetBool("foggy", false);
        myAnim.SetBool("cold", false);
        myAnim.SetBool("dark", true);
        particle_coldfog.Stop();
        particle_snow.Stop();
        particle_dark.Play();
    }

    /// <summary>
    /// Dimension is the only state that sets the end flag.
    /// </summary>
    void State_Dimension()
    {
        myAnim.SetBool("legend", false);
        myAnim.SetBool("end", true);
        myAnim.SetBool("foggy", false);
        myAnim.SetBool("cold", false);
        myAnim.SetBool("dark", false);
        particle_coldfog.Stop();
        particle_snow.Stop();
        particle_dark.Play();
    }

    /// <summary>
    /// Snow reuses the cold flag and cold fog, and adds the snow particles on top.
    /// </summary>
    void State_Snow()
    {
        myAnim.SetBool("legend", false);
        myAnim.SetBool("end", false);
        myAnim.SetBool("foggy", false);
        myAnim.SetBool("cold", true);
        myAnim.SetBool("dark", false);
        particle_coldfog.Play();
        particle_snow.Play();
        particle_dark.Stop();
    }
    private void Refresh_Sec()
    {
        if (lockState != LockState.off) return;

        // Position in the day cycle from 0 to 1. With passed at 2700 and time_day at 1800, 2700 %
        // 1800 = 900 and 900 / 1800 = 0.5.
        myAnim.SetFloat("time", Mathf.Clamp01((float)((double)player.ins.time.passed % time_day / time_day)));

        // Checked in order, and the first match wins: the legend place, then the end, foggy, cold
        // and dark regions, then a non-base dimension. Anything else gets the normal look.
        if (player.ins.place.place_legend != null && player.ins.ship.isPlace(player.ins.place.place_legend)) State_Legend();
        else if (rect_endplace.Contains(player.ins.ship.position)) State_Dimension();
        else if (rect_foggy.Contains(player.ins.ship.position)) State_Foggy();
        else if (rect_cold.Contains(player.ins.ship.position)) State_Cold();
        else if (rect_dark.Contains(player.ins.ship.position)) State_Dark();
        else if (!player.ins.dimension.is_base_dimension(false))
        {
            // Dimension difficulty 2 shows snow, 3 shows fog, and any other value shows the
            // dimension look.
            switch (player.ins.dimension.current_dimension_difficulty)
            {
                case 2:
                    State_Snow();
                    break;
                case 3:
                    State_Foggy();
                    break;
                default:
                    State_Dimension();
                    break;
            }
        }
        else State_Normal();
    }

    public void Set_LockState(LockState lockState, float time)
    {
        this.lockState = lockState;
        myAnim.SetFloat("time", Mathf.Clamp01(time));
        // Runs the Animator at five times speed while locked, and Unset_LockState restores 1.
        myAnim.speed = 5f;

        switch (lockState)
        {
            case LockState.legend:
                State_Legend();
                break;
            case LockState.foggy:
                State_Foggy();
                break;
            case LockState.cold:
                State_Cold();
                break;
            case LockState.dark:
                State_Dark();
                break;
            case LockState.dimension:
                State_Dimension();
                break;
            case LockState.snow:
                State_Snow();
                break;
            // off and normal both fall through to the normal look.
            default:
                State_Normal();
                break;
        }

    }

    /// <summary>
    /// Applies no state itself. The next Sec refresh picks the look from the ship's position again.
    /// </summary>
    public void Unset_LockState()
    {
        lockState = LockState.off;
        myAnim.speed = 1f;
    }

}
