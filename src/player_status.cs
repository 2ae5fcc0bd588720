/*
 * Works out the player's derived stats each time one is read, combining monument places, skins,
 * farm, relics, quest groups, mastery and active skills from player.ins and settings from
 * data.ins. Nothing is cached, so every getter reflects the current state. Most bonuses are added
 * as "1 + bonus" and multiplied together, while monument sums are used directly as factors.
 */
using System;
using UnityEngine;

public class player_status
{
	public const float BUFF_MULT = 1.5f;

	public const float OVERLV_MAX_RATE = 0.02f;
	public const int OVERLV_MIN = 5;
	public const int OVERLV_MAX = 36;

	#region Mana & Shoot
	public const float MANA_REGEN_BASE = 0.01f;
	#endregion

	#region Rampage
	public const int RAMPAGE_MAXLV_BASE = 5;
	public const float RAMPAGE_STAT_MULT = 0.05f;
	#endregion

	#region Damage
	public double dps_mult
	{
		get { return player.ins.place.Get_dic ("place_monument_dps").Get_Stat_Sum(); }
	}
	public float crit_rate
	{
		get { return player.ins.place.Get_dic ("place_monument_critrate").Get_Stat_Sum(); }
	}
	public float crit_mult
	{
		// Critical damage starts at 1.5 before the monument bonus.
		get { return BUFF_MULT + player.ins.place.Get_dic ("place_monument_critdmg").Get_Stat_Sum (); }
	}
	#endregion

	#region Gold & Exp
	public float buff_mult_now
	{
		get { return player.ins.www.Check_Buff () ? BUFF_MULT : 1; }
	}
	#region Exp
	public float exp_mult
	{
		// Six factors are multiplied, so bonuses compound. With every other factor at 1, a 1.2
		// skin factor under the buff gives 1.2 × 1.5 = 1.8.
		get { return exp_mult_skin * exp_mult_farm * exp_mult_monument * exp_mult_relic * exp_mult_questgroup * buff_mult_now; }
	}
	public float exp_mult_skin
	{
		get { return 1f + player.ins.skin.Get_Stat (data_skin.Type.hat).multSum; }
	}
	public float exp_mult_farm
	{
		get { return 1f + player.ins.farm.Get_status_sum (data_farm.Type.dock); }
	}
	public float exp_mult_monument
	{
		get { return player.ins.place.Get_dic ("place_monument_exp").Get_Stat_Sum(); }
	}
	public float exp_mult_relic
	{
		get { return 1f + player.ins.relic.Get_stat_now ("relic_000"); }
	}
	public float exp_mult_questgroup
	{
		get { return 1f + player.ins.quest_group.Get_Buff_Stat_Sum(); }
	}
	#endregion

	#region Exp OverLv Penalty
	public int overLv_max_now()
	{
		return overLv_maxDiff_now () + data.ins.setting.max_lv;
	}
	public int overLv_maxDiff_now()
	{
		// The allowed level overshoot is 2% of max_lv, clamped to between 5 and 36. A max_lv of
		// 100 gives 5, 1000 gives 20, and 2000 gives 36.
		int val = (int)Math.Floor (OVERLV_MAX_RATE * data.ins.setting.max_lv);
		val = Mathf.Clamp (val, OVERLV_MIN, OVERLV_MAX);
		return val;
	}
	public float exp_overLv_penalty
	{
		get {
			int maxLv = data.ins.setting.max_lv;
			if ((int)player.ins.character.lv > maxLv) {
				int max = overLv_maxDiff_now();
				// The penalty falls linearly to zero across the allowed overshoot. With max_lv 100
				// the overshoot is 5, so level 102 gives (5 − 2) / 5 = 0.6, and level 106 or
				// higher gives 0.
				float penalty = (float)(max - ((int)player.ins.character.lv - maxLv)) / (float)max;
				if (penalty < 0) {
					penalty = 0;
				}
				return penalty;
			} else {
				return 1f;
			}
		}
	}
	#endregion
	#region Gold
	public float gold_mult
	{
		get { return gold_mult_skin * gold_mult_farm * gold_mult_monument * gold_mult_relic * gold_mult_questgroup * buff_mult_now; }
	}
	public float gold_mult_skin
	{
		get { return 1f + player.ins.skin.Get_Stat (data_skin.Type.hair).multSum; }
	}
	public float gold_mult_farm
	{
		get { return 1f + player.ins.farm.Get_status_sum (data_farm.Type.main); }
	}
	public float gold_mult_monument
	{
		get { return player.ins.place.Get_dic ("place_monument_gold").Get_Stat_Sum(); }
	}
	public float gold_mult_relic
	{
		get { return 1f + player.ins.relic.Get_stat_now ("relic_001"); }
	}
	public float gold_mult_questgroup
	{
		get { return 1f + player.ins.quest_group.Get_Buff_Stat_Sum(); }
	}
	#endregion
	#endregion

	#region Trace
	public float trace_mult
	{
		// Both this and events_mult read the haste skill's current multiplier.
		get { return player.ins.skill.Get_mult_now (data.ins.skill.haste); }
	}
	#endregion

	#region Event
	public float events_mult
	{
		get { return player.ins.skill.Get_mult_now (data.ins.skill.haste); }
	}
	#endregion

	#region Sonar
	public float sonar_distance
	{
		// Distance and reach share the mastery factor built from sonar_distance_mult, and both are
		// scaled by the speed skill. A base of 10, a mult of 0.1 and mastery 2 give 12 times the
		// skill multiplier.
		get{ return (float)data.ins.setting.sonar_distance_base * (1 + (float)data.ins.setting.sonar_distance_mult * (int)player.ins.mastery.dic ["mastery_sonar"]) * player.ins.skill.Get_mult_now (data.ins.skill.speed);}
	}
	public bool sonar_enabled
	{
		get {return player.ins.character.base_rank >= data.ins.setting.sonar_rank;}
	}
	public float sonar_reach
	{
		get{ return (float)data.ins.setting.sonar_reach_base * (1 + (float)data.ins.setting.sonar_distance_mult * (int)player.ins.mastery.dic ["mastery_sonar"]) * player.ins.skill.Get_mult_now (data.ins.skill.speed); }
	}
	#endregion

	#region Mana
	public float mana_regen
	{
		// This is the per-second rate that player_skill.Update_Mana accumulates into whole mana
		// points.
		get{ return MANA_REGEN_BASE * mana_regen_mult; }
	}
	public float mana_regen_mult
	{
		get{ return 1 + player.ins.relic.Get_stat_now ("relic_004");}
	}
	#endregion

	#region Rampage
	public int rampage_maxLv
	{
		get{ return RAMPAGE_MAXLV_BASE + (int)player.ins.mastery.dic ["mastery_rampage_max"];}
	}
	public float rampage_mult_now
	{
		// Each rampage level adds 5%, scaled by the relic bonus. Level 4 with no relic gives 1.2.
		get{ return 1 + rampage_mult_perLv * (int)game.ins.character.rampage_lv; }
	}
	public float rampage_mult_perLv
	{
		get{ return RAMPAGE_STAT_MULT * (1 + player.ins.relic.Get_stat_now ("relic_002")); }
	}
	#endregion

	#region Farm
	public float balloon_mult
	{
		get{ return 1 + player.ins.skin.Get_Stat(data_skin.Type.inven).multSum; }
	}
    #endregion
}
