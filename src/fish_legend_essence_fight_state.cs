/*
 * Animator state that fires the "fight_attack" trigger on a timer. Entering the state rolls a wait
 * between the min and max offsets and zeroes the counter. Each update adds the frame time and
 * fires once the wait is passed.
 */
using UnityEngine;

public class fish_legend_essence_fight_state : StateMachineBehaviour {
	private float nextAttackTime;
	public float nextAttackTimeOffsetMin;
	public float nextAttackTimeOffsetMax;

	private float nextAttackTimeCount;
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		nextAttackTime = UnityEngine.Random.Range(nextAttackTimeOffsetMin,nextAttackTimeOffsetMax);
		nextAttackTimeCount = 0;
	}

	// OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		this.nextAttackTimeCount += Time.deltaTime;

		if (this.nextAttackTimeCount > nextAttackTime) {
			animator.SetTrigger ("fight_attack");
			// Only the counter is reset, so later attacks reuse the same rolled wait until the
			// state is entered again.
			this.nextAttackTimeCount = 0;
		}
		
	}
}
