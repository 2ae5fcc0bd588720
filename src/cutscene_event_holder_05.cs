/*
 * Relays the heart explosion and four last-boss calls to the cutscene_event_05 on the tagged
 * cutscene controller's event object. Each method repeats the same lookup and null check, so a
 * scene without that component ignores the calls. The hello and bye calls end by advancing the
 * script after their delay, while the idle calls only change the animation.
 */
using UnityEngine;

public class cutscene_event_holder_05 : MonoBehaviour
{
    public void heart_begin_explosion()
    {
        cutscene_event_05 cutEvent = getActualCutEventScript();
        if (cutEvent != null)
        {
            // The coroutine is started by cutscene_event_05 itself, so it keeps running even if
            // this holder is disabled.
            cutEvent.begin_heart_explode_coroutine();
        }
    }
    public void lastboss_hello()
    {
        cutscene_event_05 cutEvent = getActualCutEventScript();
        if (cutEvent != null)
        {
            cutEvent.lastboss_hello();
        }
    }
    public void lastboss_idle()
    {
        cutscene_event_05 cutEvent = getActualCutEventScript();
        if (cutEvent != null)
        {
            cutEvent.lastboss_idle();
        }
    }
    public void lastboss_idle_angry()
    {
        cutscene_event_05 cutEvent = getActualCutEventScript();
        if (cutEvent != null)
        {
            cutEvent.lastboss_idle_angry();
        }
    }
    public void lastboss_bye()
    {
        cutscene_event_05 cutEvent = getActualCutEventScript();
        if (cutEvent != null)
        {
            cutEvent.lastboss_bye();
        }
    }

    cutscene_event_05 getActualCutEventScript()
    {
        // Throws if no object carries the CutsceneController tag, before the null check in the
        // callers is reached.
        GarlicCutsceneController cutsceneController = GameObject.FindGameObjectWithTag("CutsceneController").GetComponent<GarlicCutsceneController>();
        cutscene_event_05 cutEvent = cutsceneController.cutsceneEventObject.GetComponent<cutscene_event_05>();
        return cutEvent;
    }
}
