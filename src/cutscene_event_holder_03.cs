/*
 * Starts the credits by finding the tagged cutscene controller, taking the cutscene_event_03 on
 * its event object and calling startCreditCutscene; without that component the call does nothing.
 */
using UnityEngine;

public class cutscene_event_holder_03 : MonoBehaviour {
    public void startCredit()
    {
        cutscene_event_03 cutEvent = getActualCutEventScript();
        if (cutEvent != null)
        {
            // Each call starts a fresh credit run on the event object.
            cutEvent.startCreditCutscene();
        }
    }

    cutscene_event_03 getActualCutEventScript()
    {
        GarlicCutsceneController cutsceneController = GameObject.FindGameObjectWithTag("CutsceneController").GetComponent<GarlicCutsceneController>();
        cutscene_event_03 cutEvent = cutsceneController.cutsceneEventObject.GetComponent<cutscene_event_03>();
        return cutEvent;
    }
}
