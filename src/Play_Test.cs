/*
 * Pointer-driven prototype of a charge, shot and fight cycle. A press in idle starts charging, and
 * a release during charge starts the shot, wait and found sequence. A release during wait cancels
 * back to idle, and a press during found starts a timed fight in which each press deals damage.
 * The cycle ends in done, which restarts the shot sequence. Only the coroutine held in coroutine
 * can be stopped by later input.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Play_Test : MonoBehaviour {
	public float damage;

	public float time_shot;
	public float time_wait;
	public float time_found;
	public float time_initiate;
	public float time_done;
	
	public enum state {
		idle,
		charge,
		shot,
		wait,
		found,
		initiate,
		fight_idle,
		done,
	}

	state state_now;
	public Text text_state;
	public Text text_log;

	/// <summary>
	/// Logs only on a real change, but always rewrites the state label.
	/// </summary>
	void Set_State(state targetState) {
		if (state_now != targetState) {
			state_now = targetState;
			Add_Log("state:" + state_now.ToString());
		}

		text_state.text = state_now.ToString();
	}
	void Add_Log(string text) {
		MyDebug.print(text);
		// Prepends, so the newest entry is shown first.
		text_log.text = text + "\n" + text_log.text;
	}

	IEnumerator coroutine;
	float charge_now;
	public Image bar_charge;
	public Image bar_life;
	public Image bar_time;

	
	IEnumerator IE_Charge() {
		Set_State(state.charge);
		charge_now = 0;
		bar_charge.fillAmount = charge_now;
		while (charge_now < 1) {
			// Fills at half a unit per second, so a full bar takes about 2 seconds.
			charge_now += Time.deltaTime / 2;
			bar_charge.fillAmount = charge_now;
			yield return null;
		}
		// The last step can overshoot, e.g. 0.99 + 0.02 = 1.01, so the value is clamped to 1. The
		// state stays charge until release.
		charge_now = Mathf.Clamp01(charge_now);
		bar_charge.fillAmount = charge_now;
	}
	IEnumerator IE_Shot() {
		Set_State(state.shot);
		yield return new WaitForSeconds(time_shot);

		Set_State(state.wait);
		yield return new WaitForSeconds(time_wait);

		Set_State(state.found);
		yield return new WaitForSeconds(time_found);
		
		// With no press during found, the cycle moves on to done by itself.
		coroutine = IE_Done();
		StartCoroutine(coroutine);
	}
	IEnumerator IE_Initiate() {
		Set_State(state.initiate);
		yield return new WaitForSeconds(time_initiate);

		Set_State(state.fight_idle);

		time_left = time_max;
		life_left = life_max;
		bar_time.fillAmount = time_left / time_max;
		bar_life.fillAmount = life_left / life_max;

		// Life drops only through PointerDown presses, so the fight ends when either the time or
		// the life reaches zero.
		while (time_left > 0 && life_left > 0) {
			time_left -= Time.deltaTime;
			bar_time.fillAmount = time_left / time_max;
			yield return null;
		}

		coroutine = IE_Done();
		StartCoroutine(coroutine);
	}
	IEnumerator IE_Done() {
		Set_State(state.done);
		Add_Log(string.Format("time_left:{0} life_left:{1}", time_left, life_left));
		yield return new WaitForSeconds(time_done);

		// Loops back to the shot sequence, not to idle.
		coroutine = IE_Shot();
		StartCoroutine(coroutine);
	}

	public void PointerDown() {
		// Presses in any other state are ignored.
		switch (state_now) {
			case state.idle:
				if (coroutine != null) {
					StopCoroutine(coroutine);
				}
				coroutine = IE_Charge();
				StartCoroutine(coroutine);
				break;
			case state.found:
				if (coroutine != null) {
					StopCoroutine(coroutine);
				}
				coroutine = IE_Initiate();
				StartCoroutine(coroutine);
				break;
			case state.fight_idle:				
				life_left -= damage;
				bar_life.fillAmount = life_left / life_max;
				break;
		}
	}

	public void PointerUp() {
		switch (state_now) {
			case state.charge:
				if (coroutine != null) {
					StopCoroutine(coroutine);
				}
				coroutine = IE_Shot();
				StartCoroutine(coroutine);
				break;
			case state.wait:
				// Stopping here cancels the rest of the shot sequence, so found is never reached.
				if (coroutine != null) {
					StopCoroutine(coroutine);
				}
				Set_State(state.idle);
				break;
		}
	}


	#region play
	float life_left;
	float time_left;

	float life_max=100;
	float time_max=15;
	#endregion
}
