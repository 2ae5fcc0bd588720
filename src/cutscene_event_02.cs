/*
 * Sets up a cutscene in which becky moves to height 3 while the camera zooms out. Awake closes
 * becky's eyes and subscribes both motions to the controller's onCutsceneStarted, so they start
 * together. scene_01_before_script waits five seconds and then advances the script.
 */
using UnityEngine;
using System.Collections;

public class cutscene_event_02 : MonoBehaviour
{
    public GameObject Player;
    public GarlicCutsceneController cutsceneController;
    public GarlicCutsceneAudioPlayer cutsceneAudioPlayer;

    Animator playerAnim;
    public Camera cutsceneMainCamera;
    public GameObject campath_zoomout_to;
    float camZoomoutTime = 5;

    public GameObject becky;

    void Awake()
    {
        playerAnim = Player.GetComponent<Animator>();
        beckyCloseEye();
        // Both handlers hang off the same event, so the fall and the camera zoom begin on the same
        // frame.
        cutsceneController.onCutsceneStarted += beckyFall;
        cutsceneController.onCutsceneStarted += iTweenMoveCamera;
    }
    public void scene_01_before_script()
    {
        StartCoroutine( scene_01_before_coroutine() );
    }

    IEnumerator scene_01_before_coroutine()
    {
        // A fixed 5-second wait; it does not wait for the 6-second fall or the 5-second camera
        // tween to finish.
        yield return new WaitForSeconds(5);
        cutsceneController.PrintNextScript();
    }

    void beckyCloseEye()
    {
        becky.GetComponent<Animator>().SetTrigger("CloseEye");
    }
    void beckyFall()
    {
        Vector3 becky_position = becky.transform.position;
        // Only Y changes, to the fixed height 3: from (1, 10, 2) the target is (1, 3, 2), reached
        // over 6 seconds.
        var hash_move = iTween.Hash(
            "position", new Vector3(becky_position.x, 3, becky_position.z),
            "time", 6f,
            "oncompletetarget", this.gameObject,
            "oncomplete", "onBeckyFallComplete",
            "easetype", iTween.EaseType.easeInOutQuad
            );
        iTween.MoveTo(becky, hash_move);
    }
    void onBeckyFallComplete()
    {
    }
    void iTweenMoveCamera()
    {
        Vector3 camTargetPosition = campath_zoomout_to.transform.position;
        Vector3 camTargetRotation = campath_zoomout_to.transform.eulerAngles;

        // Separate move and rotate tweens share camZoomoutTime (5 s) and easing, so the camera
        // reaches the campath_zoomout_to pose as one motion.
        var hash_move = iTween.Hash(
            "position", camTargetPosition,
            "time", camZoomoutTime,
            "oncompletetarget", gameObject,
            "easetype", iTween.EaseType.easeInOutQuad
            );
        var hash_rot = iTween.Hash(
            "rotation", camTargetRotation,
            "time", camZoomoutTime,
            "oncompletetarget", gameObject,
            "easetype", iTween.EaseType.easeInOutQuad
            );
        iTween.MoveTo(cutsceneMainCamera.gameObject, hash_move);
        iTween.RotateTo(cutsceneMainCamera.gameObject, hash_rot);
    }
}
