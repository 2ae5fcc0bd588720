/*
 * On entering this animator state, tells the prefab_fish_legend_essence on the animator's object
 * to summon its projectiles.
 */
using UnityEngine;

public class fish_legend_essence_fight_attack_state : StateMachineBehaviour {
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		animator.GetComponent<prefab_fish_legend_essence>().SummonProjectiles();
	}
}
