/*
 * Drives the glow ranges of four GarlicSlowEmissive parts of a boss between an idle level and an
 * attack level. A two-value mode flag makes each setup call act only on a real change, so repeated
 * calls in the same mode do nothing. The idle setup fades all four parts. The attack setup fades
 * only the leg on the attack's side plus the head. Each change runs a coroutine that moves every
 * part's emissiveMin toward the target over half a second. It keeps emissiveMax at emissiveMin
 * plus emissiveRangeSize.
 */
using UnityEngine;
using System.Collections;

public class boss_039_emissive_manager : MonoBehaviour {
	private enum EmissiveMode{
		Idle,
		Attack
	}

	public GarlicSlowEmissive leftLegEmissive;
	public GarlicSlowEmissive centerLegEmissive;
	public GarlicSlowEmissive rightLegEmissive;
	public GarlicSlowEmissive headEmissive;

	/// <summary>
	/// Width of the glow band: each fade sets emissiveMax to emissiveMin plus this value, both
	/// while moving and at the end.
	/// </summary>
	public float emissiveRangeSize = 0.2f;

	/// <summary>
	/// Starts as Idle in Awake. It is flipped before each fade starts, so a second call in the same
	/// mode is ignored.
	/// </summary>
	private EmissiveMode emissiveMode;

	private float idleEmissiveMin = 0.1f;
	private float attackEmissiveMin = 0.7f;

	void Awake(){
		emissiveMode = EmissiveMode.Idle;
	}

	public void setupIdleEmissive(){
		if (emissiveMode == EmissiveMode.Attack) {
			emissiveMode = EmissiveMode.Idle;
			GarlicSlowEmissive[] targetEmissives = { leftLegEmissive, centerLegEmissive, rightLegEmissive, headEmissive };
			StartCoroutine (lerpEmissiveValue (targetEmissives, idleEmissiveMin,0.5f));
		}
	}

	public void setupAttackEmissive(Boss_039_Attack_Type attackType){
		if (emissiveMode == EmissiveMode.Idle) {
			emissiveMode = EmissiveMode.Attack;
			GarlicSlowEmissive[] targetEmissives = null;
			switch (attackType) {
			case Boss_039_Attack_Type.Attack_Left:
				targetEmissives = new GarlicSlowEmissive[] {leftLegEmissive,headEmissive};
				break;
			case Boss_039_Attack_Type.Attack_Right:
				targetEmissives = new GarlicSlowEmissive[] {rightLegEmissive,headEmissive};
				break;
			}
			StartCoroutine (lerpEmissiveValue (targetEmissives, attackEmissiveMin,0.5f));
		}
	}


	/// <summary>
	/// The lerp factor is the frame time divided by the time still left. Example: with lerpTime
	/// 0.5, timeCount 0.4 and deltaTime 0.05, t is 0.05 / 0.1 = 0.5, so the value moves halfway to
	/// the target. Mathf.Lerp clamps t to 1, so the last frame reaches the target. Once timeCount
	/// reaches lerpTime, the target is written exactly and the coroutine ends.
	/// </summary>
	IEnumerator lerpEmissiveValue(GarlicSlowEmissive[] targetEmissives, float targetMinEmissive, float lerpTime){
		float timeCount = 0;
		while (true) {
			if (timeCount >= lerpTime) {
				foreach(GarlicSlowEmissive emissive in targetEmissives){
					emissive.emissiveMin = targetMinEmissive;
					emissive.emissiveMax = targetMinEmissive + emissiveRangeSize; 
				}
				break;
			} else {
				for(int i=0;i<targetEmissives.Length;i ++){
					GarlicSlowEmissive emissive = targetEmissives[i];
					float value = Mathf.Lerp(emissive.emissiveMin, targetMinEmissive, Time.deltaTime / (lerpTime - timeCount));
					emissive.emissiveMin = value ;
					emissive.emissiveMax = value + emissiveRangeSize; 
				}
				timeCount += Time.deltaTime;
			}
			yield return null;
		}
	}

	public void prepareAttackEmissive(Boss_039_Attack_Type attackType){
		switch(attackType){
		case Boss_039_Attack_Type.Attack_Left:
			break;
		case Boss_039_Attack_Type.Attack_Right:
			break;
		}

	}
}
