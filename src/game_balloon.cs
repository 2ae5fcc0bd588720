/*
 * Automatically pops a balloon once per TIME_AUTO seconds while the balloon relic has a level
 * above zero. Each pop pays gold scaled from the best-record fish, then plays an alert and a
 * sound.
 */
using UnityEngine;

// 풍선 : 자동 풍선 유물이 있으면 쿨타임마다 풍선을 터뜨려 보상을 준다
public class game_balloon : MonoBehaviour
{
	public const float TIME_AUTO = 60f;

	public data_relic_element relic_balloon;

	// 미니게임 등에서 멈춤
	[HideInInspector]
	public bool pause;

	private float time_auto;

	public float cooltime_auto
	{
		// Fraction of the cooldown elapsed, from 0 to 1. For example, 30 s gives 0.5.
		get { return Mathf.Clamp01(time_auto / TIME_AUTO); }
	}

	void Update()
	{
		if (!player.isLoaded) return;
		if (pause) return;
		// The timer neither advances nor resets while paused or without the relic, so time already
		// built up is kept.
		if (player.ins.relic.Get_element(relic_balloon).lv <= 0) return;

		time_auto += Time.deltaTime;
		if (time_auto >= TIME_AUTO)
		{
			// Reset to zero rather than reduced by TIME_AUTO, so any time past 60 s is dropped.
			time_auto = 0;
			Pop(transform.position, true);
		}
	}

	private void Pop(Vector3 effect_pos, bool isWorldPos)
	{
		// 보상 : 최고 기록 물고기의 골드 * 풍선 배율
		CurNumPair gold = new CurNumPair(player.ins.currency.gold.element, 0);
		// Multiplies the setting's gold for the best record by both the general gold multiplier
		// and the balloon multiplier.
		gold.num = data.ins.setting.Get_gold(player.ins.fish.bestRecord) * player.ins.status.gold_mult * player.ins.status.balloon_mult;
		player.ins.currency.Add(gold, effect_pos, isWorldPos);

		ui.ins.alert.alert("alert_currency_get", true, gold.currency.toStringFormat(gold.num));
		sound.ins.Play_Sfx("sfx_pop_pos");
		Refresher.UI.Invoke();
	}
}
