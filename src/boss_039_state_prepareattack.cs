/*
 * When the animator enters this state, picks a random Boss_039_Attack_Type and sets the matching
 * "attack_left_begin" or "attack_right_begin" trigger so the animator can move to that attack.
 */
using UnityEngine;

public class boss_039_state_prepareattack : StateMachineBehaviour {

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		playRandomAttackAnimation (animator);
	}

	private void playRandomAttackAnimation(Animator animator){
		Boss_039_Attack_Type attackType = getRandomAttackType ();
		switch (attackType) {
		case Boss_039_Attack_Type.Attack_Left:
			animator.SetTrigger ("attack_left_begin");
			break;
		case Boss_039_Attack_Type.Attack_Right:
			animator.SetTrigger ("attack_right_begin");
			break;
		}
	}

	private Boss_039_Attack_Type getRandomAttackType(){
		// The int overload of Random.Range excludes its upper bound, so the result runs from 0 to
		// the enum's member count minus one and is cast straight to the enum.
		int rand = UnityEngine.Random.Range (0, System.Enum.GetValues (typeof(Boss_039_Attack_Type)).Length);
		return (Boss_039_Attack_Type) rand;
	}
}
