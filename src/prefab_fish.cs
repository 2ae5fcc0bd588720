/*
 * Public methods with no arguments, or one AudioClip, forward to shared singletons: water and hit
 * particles through anim.ins, sounds through sound.ins. pos_hit sets where the death particle
 * appears.
 */
using UnityEngine;
using UnityEngine.Events;

public class prefab_fish : MonoBehaviour {
    public Transform pos_rod;
    public Transform pos_hit;

    public void Particle_Water_Cam() {
        anim.ins.fish.particle_water_cam.Play();
    }

    public void Particle_Water_On() {
        anim.ins.fish.Play_Particle_Water(true);
    }

    public void Particle_Water_Off() {
        anim.ins.fish.Play_Particle_Water(false);
    }

    public void Particle_Death() {
        anim.ins.particle.Play(pos_hit.position, particle_type.fish_hit);
    }

    public void Play_Sfx_Clip(AudioClip sfx) {
        sound.ins.Play_Sfx(sfx);
    }
}
