/*
 * Spawns one projectilePrefab copy at each summon point's position and rotation, and has each copy
 * destroyed after projectileLifeTime seconds.
 */
using UnityEngine;

// 전설 정수 물고기 : 공격 상태에 들어가면 투사체를 소환한다 (fish_legend_essence_fight_attack_state)
public class prefab_fish_legend_essence : MonoBehaviour {
	public GameObject projectilePrefab;
	public Transform[] summonPoints;
	public float projectileLifeTime = 3f;

	public void SummonProjectiles() {
		foreach (Transform summonPoint in summonPoints) {
			GameObject projectile = Instantiate(projectilePrefab, summonPoint.position, summonPoint.rotation);
			Destroy(projectile, projectileLifeTime);
		}
	}
}
