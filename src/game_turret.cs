/*
 * Turret attack loop. Init_Fight starts a coroutine only if the player's turret at index no can be
 * used. That coroutine counts down attack_term while the game is in fight state. Each time the
 * countdown expires, it fires action_attack, plays the attack animation and starts a burst of
 * split hits. A crit accumulator, reset by Refresher.Initiate, decides which hits crit.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class game_turret : MonoBehaviour {
	[SerializeField] ObscuredInt no;

	public System.Action action_attack;

	ObscuredFloat crit_now;
	void Awake() {
		Refresher.Initiate.AddListener(Refresh_Init);
	}
	void Refresh_Init() {
		crit_now = 0;
	}
	public void Init_Fight() {
		if (!player.ins.turret[no].canUse) {
			return;
		}
		if (cor != null) {
			cor = null;
		}
		cor = IE_fight();
		StartCoroutine(cor);
	}
	IEnumerator cor;
	IEnumerator IE_fight() {
		float wait_time = data.ins.setting.turret[no].attack_term;

		while (game.ins.state_now == game.state.fight) {
			yield return null;

			wait_time -= Time.deltaTime;

			if (wait_time <= 0) {
				if (action_attack != null) {
					action_attack();
				}
				anim.ins.turret[no].Anim_Play(anim_turret.State.attack);
				StartCoroutine(IE_attack());

				// Adding the term, rather than resetting to it, carries any overshoot into the
				// next countdown, so the interval doesn't drift.
				wait_time += data.ins.setting.turret[no].attack_term;
			}
		}
	}

	IEnumerator IE_attack() {
		// The damage is split evenly into attack_split + 1 hits fired 0.1 s apart.
		int attack_times = data.ins.setting.turret[no].attack_split + 1;
		double dmg = player.ins.turret[no].damage / attack_times;

		while (attack_times > 0) {
			bool isCrit = false;

			// crit_rate builds up once per hit. With a rate of 0.4, the total runs 0.4, 0.8, 1.2,
			// so the fourth hit crits and leaves 0.2 before 0.4 is added again.
			if (crit_now > 1) {
				isCrit = true;
				crit_now -= 1;
			}
			crit_now += player.ins.status.crit_rate;

			game.ins.Fight_Attack(dmg, isCrit);

			yield return new WaitForSeconds(0.1f);
			attack_times--;
		}
	}
}
