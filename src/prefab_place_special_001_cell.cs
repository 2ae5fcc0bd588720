/*
 * Drives one cell of the tap minigame. Play marks the cell busy, stores the type and starts
 * IE_Play, which sets the animator's type and active flag, holds the cell up for two seconds and
 * then lowers it. Click plays a fail effect for type 0 and a success effect otherwise; Stop then
 * lowers the cell and cancels the timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class prefab_place_special_001_cell : MonoBehaviour
{
    public Animator myAnim;

    [HideInInspector]
    public bool isPlaying
    {
        get;
        private set;
    }

    [HideInInspector]
    public ObscuredInt type;

    public void Play(int type)
    {
        if (!isPlaying)
        {
            isPlaying = true;
            this.type = type;
            playCoroutine = StartCoroutine(IE_Play());
        }
    }

    IEnumerator IE_Play()
    {
        myAnim.SetInteger("type", type);
        myAnim.SetBool("active", true);
        sound.ins.Play_Sfx("sfx_pop_neg");

        float timer = 2f;
        while(timer > 0)
        {
            yield return null;
            timer -= Time.deltaTime;
        }
        myAnim.SetBool("active", false);
    }
    public void Click()
    {
        if (type == 0)
        {
            sound.ins.Play_Sfx("sfx_fx_fail");
            anim.ins.particle.Play(transform.position + Vector3.back * 0.1f, particle_type.fail);
        }
        else
        {
            sound.ins.Play_Sfx("sfx_pop_pos");
            anim.ins.particle.Play(transform.position + Vector3.back * 0.1f, particle_type.success);
        }
        Stop();
    }
    public void Stop()
    {
        myAnim.SetBool("active", false);
        stopGameplayCoroutine();
    }

    /// <summary>
    /// isPlaying is cleared only here, not by Stop or by the timer, so the cell counts as busy
    /// until this is called.
    /// </summary>
    public void Anim_isPlaying_false()
    {
        isPlaying = false;
        stopGameplayCoroutine();
    }

    /// <summary> Gameplay 중 현재 진행중인 재생 코루틴을 종료합니다. </summary>
    private void stopGameplayCoroutine()
    {
        if (playCoroutine != null)
        {
            StopCoroutine(playCoroutine);
            playCoroutine = null;
        }
    }

    private Coroutine playCoroutine = null;
}
