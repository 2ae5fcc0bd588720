/*
 * Forwards each animation call to the cutscene_event_06 component on the event object of the
 * tagged cutscene controller. The lookup runs on every call, so the event object can change
 * between calls. If that component is absent, the call does nothing.
 */
using UnityEngine;

// NPC 컷씬 이벤트 Wrapper 클래스
// NPC 컷씬 이벤트 동작은 기본적으로 cutscene_event_06에 위임
public class cutscene_event_holder_06 : MonoBehaviour 
{
	public void laydown_to_idle()
	{
		var ce = getActualCutEventScript();
		if (ce != null)
		ce.laydown_to_idle();
	}

	public void wait_recovery()
	{
		var ce = getActualCutEventScript();
		if (ce != null)
			ce.wait_recovery();	
	}

	public void babaam()
	{
		var ce = getActualCutEventScript();
		if (ce != null)
			ce.babaam();
	}

	public void babaam_to_smile()
	{
		var ce = getActualCutEventScript();
		if (ce != null)
			ce.babaam_to_smile();
	}

	public void smile_to_question()
	{
		var ce = getActualCutEventScript();
		if (ce != null)
			ce.smile_to_question();
	}

	public void idle_smile()
	{
		var ce = getActualCutEventScript();
		if (ce != null)
			ce.idle_smile();
	}

	public void idle_question()
	{
		var ce = getActualCutEventScript();
		if (ce != null)
			ce.idle_question();
	}

	public void smile_to_ahem()
	{
		var ce = getActualCutEventScript();
		if (ce != null)
			ce.smile_to_ahem();
	}

	private cutscene_event_06 getActualCutEventScript()
	{
		// Looks up the object tagged "CutsceneController" and reads its cutsceneEventObject field.
		var cutsceneController = GameObject.FindGameObjectWithTag("CutsceneController").GetComponent<GarlicCutsceneController>();
		return cutsceneController.cutsceneEventObject.GetComponent<cutscene_event_06>();
	}
}
