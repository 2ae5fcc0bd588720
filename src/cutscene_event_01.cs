/*
 * Drives a monument cutscene through three scripted steps, reached through
 * cutscene_event_holder_01. After script 5, the inner monument rises while the camera glides and
 * the NPCs pray. Before script 11, the monument shakes, turns red and its particles speed up.
 * After script 15, becky shrinks, the monument breaks, the NPCs fly off and the boss appears.
 * Several steps end with PrintNextScript, so the script advances only once their motion ends. The
 * steps rely on that order: the script-11 step disables the GarlicSlowFloat the script-5 step
 * adds, and the script-15 step hides the particle the script-11 step shows.
 */
using UnityEngine;
using System.Collections;

public class cutscene_event_01 : MonoBehaviour
{
    public GameObject Player;
    public GarlicCutsceneController cutsceneController;
    public GarlicCutsceneAudioPlayer cutsceneAudioPlayer;

    public GameObject monument_outer;
    public GameObject monument_inner_normal;
    public GameObject monument_inner_break;
    float monumentInnerYBefore;
    /// <summary>
    /// The default 5 is replaced in Awake by the break model's height, so the rise ends where the
    /// broken monument sits.
    /// </summary>
    float monument_inner_targetY = 5;
    /// <summary>
    /// Set by the monument tween's completion callback and polled each frame to know when the rise
    /// has finished.
    /// </summary>
    bool monumentMoveDone;

    public Camera cutsceneMainCamera;
    
    public GarlicScreenFlasher screenFlasher;

    public GameObject monumentParticleEffect;

    public GameObject[] octoNPCs;

    public GameObject campath_ev_03;
    public GameObject becky;
    public GameObject shirinkParticle;
    public GameObject burstParticle;
    public GameObject boss;

    void Awake()
    {
        setupMonument();
    }

    void setupMonument()
    {
        monument_outer.SetActive(true);
        monument_inner_normal.SetActive(true);
        // The height is read before the break model is hidden; the normal inner piece later rises
        // to this Y.
        monument_inner_targetY = monument_inner_break.transform.position.y;
        monument_inner_break.SetActive(false);
    }

    public void scene_05_after_script()
    {
        StartCoroutine(scene05_after_coroutine());
    }

    IEnumerator scene05_after_coroutine()
    {
        cutsceneAudioPlayer.Play("spell",true,true);
        beckyCloseEye();
        octoStartPray();
        // Waits for the 5-second rise plus one more second before the script advances.
        yield return StartCoroutine(moveMonumentInnerCoroutine());
        yield return new WaitForSeconds(1);
        cutsceneController.PrintNextScript();
    }

    void beckyCloseEye()
    {
        becky.GetComponent<Animator>().SetTrigger("CloseEye");
    }
    void octoStartPray()
    {
        foreach (GameObject octoNPC in octoNPCs)
        {
            Animator anim = octoNPC.GetComponent<Animator>();
            // NPCs without an Animator are skipped, not treated as errors.
            if(anim != null)
            {
                anim.SetTrigger("Pray");
            }
        }
    }

    IEnumerator moveMonumentInnerCoroutine()
    {
        // Cleared first so a true value left from an earlier run cannot end the wait at once.
        monumentMoveDone = false;
        iTweenMoveMonumentInner(5);
        // The camera uses the same 5-second time as the monument, but only the monument tween has
        // an oncomplete, so the wait follows the monument.
        iTweenMoveCamera(5);
        while (!monumentMoveDone)
        {
            yield return null;
        }
        // The effect and the GarlicSlowFloat component are added only after the rise; the
        // script-11 step later disables that component, so it must exist by then.
        monumentParticleEffect.SetActive(true);
        monument_inner_normal.AddComponent<GarlicSlowFloat>();
    }

    void iTweenMoveCamera(float moveTime)
    {
        Vector3 camTargetPosition = campath_ev_03.transform.position;
        Vector3 camTargetRotation = campath_ev_03.transform.eulerAngles;

        // Position and rotation run as separate tweens with equal time and easing, so the camera
        // reaches the campath_ev_03 pose in one motion.
        var hash_move = iTween.Hash(
            "position", camTargetPosition,
            "time", moveTime,
            "oncompletetarget", gameObject,
            "easetype", iTween.EaseType.easeInOutQuad
            );
        var hash_rot = iTween.Hash(
            "rotation", camTargetRotation,
            "time", moveTime,
            "oncompletetarget", gameObject,
            "easetype", iTween.EaseType.easeInOutQuad
            );
        iTween.MoveTo(cutsceneMainCamera.gameObject, hash_move);
        iTween.RotateTo(cutsceneMainCamera.gameObject, hash_rot);
    }
    void iTweenMoveMonumentInner(float moveTime)
    {
        Vector3 monument_before = monument_inner_normal.transform.position;
        // Only Y changes: from (2, 0, 4) with target Y 5, the piece moves to (2, 5, 4).
        Vector3 monument_target = new Vector3(monument_before.x, monument_inner_targetY, monument_before.z);
        // iTween sends "onMonumentInnerMoveComplete" to this object when the move ends, which is
        // what lets the rise coroutine continue.
        var hash_move = iTween.Hash
            (
                "position", monument_target,
                "time", moveTime,
                "oncompletetarget", this.gameObject,
                "oncomplete", "onMonumentInnerMoveComplete",
                "easetype", iTween.EaseType.easeInOutQuad
            );
        iTween.MoveTo(monument_inner_normal, hash_move);
    }
    void onMonumentInnerMoveComplete()
    {
        monumentMoveDone = true;
    }
    
    public void scene_11_before_script()
    {
        activateParticleColorPingpong();
        shakeMonumentInner();
        // Components are 255/256 and 103/256, a mostly red colour, set as the base colour of the
        // inner piece's GarlicSlowEmissive.
        setMonumentInnerEmissiveColor(new Color(0.99609375f, 0.40234375f, 0.40234375f));
        showShirinkParticle();
        cutsceneAudioPlayer.Play("high", true, true);
        StartCoroutine(warmupParticleSpeed());
    }

    void shakeMonumentInner()
    {
        // Requires the GarlicSlowFloat added after script 5; without it GetComponent returns null
        // and this line throws.
        monument_inner_normal.GetComponent<GarlicSlowFloat>().enabled = false;
        monument_inner_normal.AddComponent<GarlicLoopingShake>();
    }
    void activateParticleColorPingpong()
    {
        // Iterating a Transform visits only its direct children, so particle objects nested deeper
        // are not changed.
        foreach (Transform particleObjT in monumentParticleEffect.transform)
        {
            GarlicParticleSystemColorPingpong particleColorPingpong = particleObjT.gameObject.GetComponent<GarlicParticleSystemColorPingpong>();
            if (particleColorPingpong != null)
            {
                particleColorPingpong.enabled = true;
            }
        }
    }
    void setMonumentInnerEmissiveColor(Color targetColor)
    {
        monument_inner_normal.GetComponent<GarlicSlowEmissive>().baseColor = targetColor;
    }
    void showShirinkParticle()
    {
        shirinkParticle.SetActive(true);
    }

    /// <summary>
    /// Ramps the particle speed linearly from 1 to 3 over one second: at 0.5 s, the percentage is
    /// 0.5 and the speed is (3 - 1) * 0.5 + 1 = 2.
    /// </summary>
    IEnumerator warmupParticleSpeed()
    {
        float currentSpeed = 1;
        float targetSpeed = 3;
        float startTime = Time.time;

        while (currentSpeed < targetSpeed)
        {
            // Clamping the elapsed seconds to 0..1 makes the ramp last exactly one second.
            float percentage = Mathf.Clamp01(Time.time - startTime);
            float speed =
                ((targetSpeed - currentSpeed) * percentage) + currentSpeed;
            setMonumentParticleSpeed(speed);
            // currentSpeed itself never changes, so the loop ends here, right after the last call
            // has set the speed to 3.
            if (percentage >= 1) break;
            yield return null;
        }
    }
    void setMonumentParticleSpeed(float targetSpeed)
    {
        foreach (Transform particleObjT in monumentParticleEffect.transform)
        {
            GarlicParticleSpeedSetter particleSpeedSetter = particleObjT.gameObject.GetComponent<GarlicParticleSpeedSetter>();
            if (particleSpeedSetter != null)
            {
                particleSpeedSetter.setParticlePlaybackSpeed(targetSpeed);
            }
        }
    }

    public void scene_15_after_script()
    {
        StartCoroutine(scene15_after_script_coroutine());
    }

    IEnumerator scene15_after_script_coroutine()
    {
        // The break starts only after the 0.6-second shrink sequence has finished.
        yield return StartCoroutine(shirinkBeckyCoroutine());

        MyDebug.Log("Break Monument");
        // The break model is moved to the risen inner piece's current position before the swap, so
        // it appears in the same spot.
        monument_inner_break.transform.position = monument_inner_normal.transform.position;
        monument_inner_normal.SetActive(false);
        monument_inner_break.SetActive(true);
        boss.SetActive(true);

        // Shakes the camera by up to half a unit on each axis for one second.
        iTween.ShakePosition(cutsceneMainCamera.gameObject, new Vector3(.5f, .5f, .5f), 1);
        monument_outer.GetComponent<Animator>().SetTrigger("Break");
        turnOffOuterMonumentEmissive();
        octoNPCsExplodeAway();
        screenFlasher.Flash(0.1f);
        monumentParticleEffect.SetActive(false);
        cutsceneAudioPlayer.Play("earthquake",false,false);
        cutsceneAudioPlayer.Play("explosion",false,false);
        // Two seconds pass before the howl sound and the script advance.
        yield return new WaitForSeconds(2);
        cutsceneAudioPlayer.Play("howl",false,false);
        cutsceneController.PrintNextScript();
    }

    /// <summary>
    /// Steps take 0.15 + 0.15 + 0.3 = 0.6 seconds: the burst appears at 0.15 s and the shrink
    /// particle is hidden at 0.3 s.
    /// </summary>
    IEnumerator shirinkBeckyCoroutine()
    {
        becky.GetComponent<Animator>().SetTrigger("Shirink");
        yield return new WaitForSeconds(0.15f);
        burstParticle.SetActive(true);
        yield return new WaitForSeconds(0.15f);
        shirinkParticle.SetActive(false);
        yield return new WaitForSeconds(0.3f);
    }

    void octoNPCsExplodeAway()
    {
        foreach (GameObject octoNPC in octoNPCs)
        {
            Animator anim = octoNPC.GetComponent<Animator>();
            if (anim != null)
            {
                // The Animator is switched off before GarlicOctoFlyAway is added; NPCs without an
                // Animator still get the component.
                anim.enabled = false;
            }
            octoNPC.AddComponent<GarlicOctoFlyAway>();
        }
    }
    void turnOffOuterMonumentEmissive()
    {
        // Only direct children that carry GarlicSlowEmissive are dimmed, to an emissive range of
        // 0.01 to 0.05; the others are left as they are.
        foreach (Transform monuSegmentT in monument_outer.transform)
        {
            GarlicSlowEmissive emissiveScript = monuSegmentT.GetComponent<GarlicSlowEmissive>();
            if (emissiveScript != null)
            {
                emissiveScript.emissiveMin = 0.01f;
                emissiveScript.emissiveMax = 0.05f;
            }
        }
    }

    public void scene_17_before_script()
    {
        // The boss object is first activated by the script-15 step.
        boss.GetComponent<Animator>().SetTrigger("move_cutscene");
    }


}
