/*
 * Switches the ship's particle sets: idle plays the idle set and stops the move set, move does the
 * reverse, and any other value stops both.
 */
using UnityEngine;

public class prefab_ship : MonoBehaviour
{
    public enum State
    {
        idle, move
    }

    public Transform pos_character, pos_inven, pos_skill;
    public Transform[] pos_turret;
    public ParticleSystem[] particles_idle, particles_move;

    public void Set_particles(int state)
    {
        foreach(var x in particles_idle)
        {
            if(state == (int)State.idle)
            {
                // Systems that are already playing are left alone so that they do not restart.
                if (!x.isPlaying)
                    x.Play();
            }
            else
                x.Stop();
        }
        foreach (var x in particles_move)
        {
            if (state == (int)State.move)
            {
                if (!x.isPlaying)
                    x.Play();
            }
            else
                x.Stop();
        }
    }
}
