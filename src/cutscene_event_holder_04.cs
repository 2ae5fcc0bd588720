/*
 * Relays three last-boss calls to the cutscene_event_04 on the tagged cutscene controller's event
 * object, which sets the matching animator trigger. Each call looks the controller up again and is
 * skipped when the component is absent.
 */
using UnityEngine;

public class cutscene_event_holder_04 : MonoBehaviour
{
    public void lastboss_hello()
    {
        cutscene_event_04 cutEvent = getActualCutEventScript();
        if (cutEvent != null)
        {
            cutEvent.lastboss_hello();
        }
    }

    public void lastboss_frightened()
    {
        cutscene_event_04 cutEvent = getActualCutEventScript();
        if (cutEvent != null)
        {
            cutEvent.lastboss_frightened();
        }
    }
    public void lastboss_bye()
    {
        cutscene_event_04 cutEvent = getActualCutEventScript();
        if (cutEvent != null)
        {
            cutEvent.lastboss_bye();
        }
    }

    cutscene_event_04 getActualCutEventScript()
    {
        // The tag search and both GetComponent calls run on every call; only the final component
        // may be missing without an exception.
        GarlicCutsceneController cutsceneController = GameObject.FindGameObjectWithTag("CutsceneController").GetComponent<GarlicCutsceneController>();
        cutscene_event_04 cutEvent = cutsceneController.cutsceneEventObject.GetComponent<cutscene_event_04>();
        return cutEvent;
    }
}
