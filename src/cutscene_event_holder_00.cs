/*
 * Receives cutscene events and forwards them to the cutscene_event_00 on the tagged cutscene
 * controller's event object; event_02 and event_03 only log. The lookup runs again on every call.
 */
using UnityEngine;

public class cutscene_event_holder_00 : MonoBehaviour {

    public void event_01()
    {
        cutscene_event_00 cutEvent = getActualCutEventScript();
        if(cutEvent != null)
        {
            cutEvent.event_01();
        }
    }

    public void event_02()
    {
        MyDebug.Log("Cutscene Event 02");
    }

    public void event_03()
    {
        MyDebug.Log("Cutscene Event 03");
    }

    public void event_10()
    {
        cutscene_event_00 cutEvent = getActualCutEventScript();
        if (cutEvent != null)
        {
            cutEvent.event_10();
        }
    }

    cutscene_event_00 getActualCutEventScript()
    {
        // If no object has the CutsceneController tag, FindGameObjectWithTag returns null and the
        // chained GetComponent throws; callers' null checks cover only a missing
        // cutscene_event_00.
        GarlicCutsceneController cutsceneController = GameObject.FindGameObjectWithTag("CutsceneController").GetComponent<GarlicCutsceneController>();
        cutscene_event_00 cutEvent = cutsceneController.cutsceneEventObject.GetComponent<cutscene_event_00>();
        return cutEvent;
    }
}
