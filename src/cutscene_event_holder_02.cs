/*
 * Forwards scene_01_before_script to the cutscene_event_02 on the tagged cutscene controller's
 * event object, and does nothing if that component is missing.
 */
using UnityEngine;

public class cutscene_event_holder_02 : MonoBehaviour {
    public void scene_01_before_script()
    {
        cutscene_event_02 script = getActualCutEventScript();
        if(script != null)
        {
            script.scene_01_before_script();
        }
    }

    cutscene_event_02 getActualCutEventScript()
    {
        // Resolved on each call, so whichever event object the controller holds at that moment is
        // used.
        GarlicCutsceneController cutsceneController = GameObject.FindGameObjectWithTag("CutsceneController").GetComponent<GarlicCutsceneController>();
        cutscene_event_02 cutEvent = cutsceneController.cutsceneEventObject.GetComponent<cutscene_event_02>();
        return cutEvent;
    }
}
