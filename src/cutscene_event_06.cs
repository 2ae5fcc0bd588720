/*
 * Provides boss reaction steps for a cutscene. Most of them set a single animator trigger.
 * laydown_to_idle, wait_recovery and babaam also advance the script, after 2, 2 and 3 seconds,
 * through Invoke on the controller. babaam also moves and rotates the main camera to the Cam_Zoom
 * pose over 1 second.
 */
using UnityEngine;
using System.Collections;

public class cutscene_event_06 : MonoBehaviour
{

    public GarlicCutsceneController cutsceneController;
    public GarlicCutsceneAudioPlayer cutsceneAudioPlayer;
    public Animator lastboss_animator;

    public GameObject main_camera;
    public Transform Cam_Zoom;

    Vector3 cam_initial_pos;
    Quaternion cam_initial_rot;

    void Start()
    {
        cam_initial_pos = main_camera.transform.position;
        cam_initial_rot = main_camera.transform.rotation;
    }
    public void laydown_to_idle()
    {
        lastboss_animator.SetTrigger("laydown_to_idle");
        cutsceneController.Invoke("PrintNextScript", 2);

    }
    public void wait_recovery()
    {
        // Triggers no animation; the script simply continues after 2 seconds.
        cutsceneController.Invoke("PrintNextScript", 2);

    }
    public void babaam()
    {
        StartCoroutine(babaam_coroutine());
    }
    /// <summary>
    /// Runs entirely in its first frame and ends with yield break; the delay comes from Invoke, not
    /// from this coroutine.
    /// </summary>
    IEnumerator babaam_coroutine()
    {
        var main_camera_move_hash = iTween.Hash(
            "position", Cam_Zoom.position,
            "easetype", iTween.EaseType.easeInOutQuad,
            "time", 1f
            );
        var main_camera_rotation_hash = iTween.Hash(
            "rotation", Cam_Zoom.eulerAngles,
            "easetype", iTween.EaseType.easeInOutQuad,
            "time", 1f
        );


        iTween.MoveTo(main_camera, main_camera_move_hash);
        iTween.RotateTo(main_camera, main_camera_rotation_hash);

        lastboss_animator.SetTrigger("babaam");

        // The 3-second delay starts together with the 1-second camera move, leaving 2 seconds on
        // the zoomed view before the script advances.
        cutsceneController.Invoke("PrintNextScript", 3);

        yield break;
    }
    public void babaam_to_smile()
    {
        lastboss_animator.SetTrigger("babaam_to_smile");
    }
    public void smile_to_question()
    {
        lastboss_animator.SetTrigger("smile_to_question");
    }
    public void idle_smile()
    {
        lastboss_animator.SetTrigger("idle_smile");
    }
    public void idle_question()
    {
        lastboss_animator.SetTrigger("idle_question");
    }
    public void smile_to_ahem()
    {
        lastboss_animator.SetTrigger("smile_to_ahem");
    }

}
