/*
 * Forwards four named scene steps to the cutscene_event_01 on the cutscene controller's event
 * object, looking it up again on each call, so this holder keeps no scene references. A call is
 * skipped when that object has no cutscene_event_01.
 */
using UnityEngine;

public class cutscene_event_holder_01 : MonoBehaviour {
    public void scene_05_after_script()
    {
        cutscene_event_01 script = getActualCutEventScript();
        if(script != null)
        {
            script.scene_05_after_script();
        }
    }
    public void scene_11_before_script()
    {
        cutscene_event_01 script = getActualCutEventScript();
        if(script != null)
        {
            script.scene_11_before_script();
        }
    }
    public void scene_15_after_script()
    {
        cutscene_event_01 script = getActualCutEventScript();
        if(script != null)
        {
            script.scene_15_after_script();
        }
    }
    public void scene_17_before_script()
    {
        cutscene_event_01 script = getActualCutEventScript();
        if(script != null)
        {
            script.scene_17_before_script();
        }
    }

    cutscene_event_01 getActualCutEventScript()
    {
        // Throws rather than returning null when no object has the CutsceneController tag or that
        // object lacks a GarlicCutsceneController.
        GarlicCutsceneController cutsceneController = GameObject.FindGameObjectWithTag("CutsceneController").GetComponent<GarlicCutsceneController>();
        cutscene_event_01 cutEvent = cutsceneController.cutsceneEventObject.GetComponent<cutscene_event_01>();
        return cutEvent;
    }
}
