/*
 * Plays the heart-explosion step and the boss reaction steps. The explosion coroutine builds up a
 * camera shake with flashes and sounds over 1 + 1 + 0.3 + 0.2 + 0.1 = 2.6 seconds. It then swaps
 * the intact object for its breakable version and blasts the pieces through Explosion_Manager.
 * Finally it moves the core to core_to over 4 seconds and advances the script. lastboss_hello and
 * lastboss_bye advance the script 3 seconds after their trigger; the idle triggers do not advance
 * it.
 */
using UnityEngine;
using System.Collections;

public class cutscene_event_05 : MonoBehaviour
{
    public GarlicCutsceneController cutsceneController;
    public GarlicCutsceneAudioPlayer cutsceneAudioPlayer;
    public GarlicScreenFlasher screenFlasher;

    public Explosion_Manager explosion_manager;
    public Animator lastboss_animator;

    public GameObject main_camera;
    public GameObject obj_default;
    public GameObject obj_breakable;
    public GameObject core_object;
    public GameObject burst_particle;
    public GameObject dust_particle;
    public Transform core_to;

    public void begin_heart_explode_coroutine()
    {
        StartCoroutine(heart_explode_coroutine());
    }

    IEnumerator heart_explode_coroutine()
    {
        // The looping shake stays on the camera until DetatchScript below; its amount is raised to
        // 0.2 and then 0.3 as the build-up goes on.
        var shaker = GarlicLoopingShake.AttatchScript(main_camera);
        cutsceneAudioPlayer.Play("earthquake", false, false);
        yield return new WaitForSeconds(1);
        screenFlasher.Flash(0.1f);
        shaker.shakeAmount = 0.2f;
        yield return new WaitForSeconds(1);
        screenFlasher.Flash(0.1f);
        shaker.shakeAmount = 0.3f;
        yield return new WaitForSeconds(0.3f);
        screenFlasher.Flash(0.1f);
        yield return new WaitForSeconds(0.2f);
        cutsceneAudioPlayer.Play("explosion", false, false);
        yield return new WaitForSeconds(0.1f);
        screenFlasher.Flash(0.1f);
        // Replaces the looping shake with a single 2-second iTween shake of 0.3 on each axis.
        GarlicLoopingShake.DetatchScript(main_camera);
        iTween.ShakePosition(main_camera, Vector3.one * 0.3f, 2f);
        

        // The default model is hidden on the same frame the breakable one appears, so the two are
        // never shown together.
        obj_default.SetActive(false);
        obj_breakable.SetActive(true);

        explosion_manager.explode();
        burst_particle.SetActive(true);
        dust_particle.SetActive(true);

        // One second of debris passes before the core starts to move.
        yield return new WaitForSeconds(1);

        var core_move_hash = iTween.Hash(
            "position", core_to.position,
            "easetype", iTween.EaseType.easeInOutQuad,
            "time", 4f
            );
        iTween.MoveTo(core_object,core_move_hash);

        // Waits out the 4-second core move, so the script advances only after the core has
        // arrived.
        yield return new WaitForSeconds(4);

        cutsceneController.PrintNextScript();
        
    }

    public void lastboss_hello()
    {
        lastboss_animator.SetTrigger("lastboss_hello");
        // Invoke finds PrintNextScript on the controller by name after 3 seconds, so renaming that
        // method breaks this call without a compile error.
        cutsceneController.Invoke("PrintNextScript",3);
    }
    public void lastboss_idle()
    {
        lastboss_animator.SetTrigger("lastboss_idle");
    }
    public void lastboss_idle_angry()
    {
        lastboss_animator.SetTrigger("lastboss_idle_angry");
    }
    public void lastboss_bye()
    {
        lastboss_animator.SetTrigger("lastboss_bye");
        cutsceneController.Invoke("PrintNextScript", 3);
    }


}
