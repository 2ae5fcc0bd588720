/*
 * Tracks the player's timed skills and mana. Unity calls Update each frame, and once the player is
 * loaded it auto-charges skills, counts their remaining time down and regenerates mana. Load
 * rebuilds the per-skill state from player.ins.json, and Save writes back only the remaining time.
 * Charging spends mana, using potions to cover any shortfall. The multiplier getters are read
 * elsewhere, for example by player_status, so a skill's effect is whatever Get_mult_now returns
 * while its time is above zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using SimpleJSON_Ex;

public class player_skill : MonoBehaviour
{
	/// <summary>
	/// Cap on stored skill time in the units of Time.deltaTime (seconds). Charge_skill only refuses
	/// once time_now already exceeds it, so a single charge can go past it. Auto-charge at full
	/// mana stops once a skill reaches it.
	/// </summary>
	public const double TIME_MAX = 86400d;
	public const float BOOST_COOLTIME = 30f;

	public Dictionary<data_skill_element, player_skill_element> dic;

	/// <summary>
	/// Fractional mana carried between frames, because mana is added only in whole units.
	/// </summary>
	private float time_mana = 0;

	void Awake ()
	{
		Refresher.Save.AddListener (Save);
		Refresher.Load.AddListener (Load);
		Refresher.Initiate.AddListener (Refresh_Initiate);
	}

	void Update ()
	{
		if (!player.isLoaded) { return; }

		Update_Skill ();
		Update_Mana ();
	}

	#region Save & Load
	public void Load ()
	{
		dic = new Dictionary<data_skill_element, player_skill_element> ();
		foreach (data_skill_element element in data.ins.skill.list) {
			if (!dic.ContainsKey (element)){
				dic.Add (element, new player_skill_element ());
			}
			// Both fields get the saved time, so rate reads 1 right after loading. Skills missing
			// from the json load as zero through SimpleJSON_Ex's AsDouble.
			dic [element].time_now = player.ins.json ["skill"] [element.name_withoutPrefix] ["time"].AsDouble;
			dic [element].time_max_charged = player.ins.json ["skill"] [element.name_withoutPrefix] ["time"].AsDouble;
		}
	}
	public void Save ()
	{
		foreach (data_skill_element element in data.ins.skill.list) {
			if (dic.ContainsKey (element)) {
				player.ins.json ["skill"] [element.name_withoutPrefix] ["time"].AsDouble = dic [element].time_now;
			}
		}
	}

	private void Refresh_Initiate()
	{
		time_mana = 0;

		foreach (KeyValuePair<data_skill_element, player_skill_element> item in dic) {
			item.Value.boost_enabled = false;
			item.Value.auto_enabled = false;
		}
	}
	#endregion

	#region Skill
	private void Update_Skill ()
	{
		data_skill_element charge_skill = null;
		// When mana is full, auto-charging picks the auto skill with the least time left, ties
		// going to the cheaper one, so surplus mana is not wasted. Below full, it only recharges
		// expired skills that the current mana can pay for, cheapest first. At most one skill is
		// charged per frame.
		if (player.ins.currency.mana.num >= data.ins.currecny.mana.max) {
			charge_skill = (from item in dic
							where item.Value.auto_enabled && item.Value.time_now < TIME_MAX
							orderby (double)item.Value.time_now, Get_mana_need (item.Key)
							select item.Key).FirstOrDefault ();
		} else {
			charge_skill = (from item in dic
							where item.Value.auto_enabled && item.Value.time_now <= 0 && Get_mana_need (item.Key) <= (double)player.ins.currency.mana.num
							orderby Get_mana_need (item.Key)
							select item.Key).FirstOrDefault ();
		}

		if (charge_skill != null) { Charge_skill (charge_skill); }
		
		bool isEnd = false;
		foreach (KeyValuePair<data_skill_element, player_skill_element> pair in dic) {
			player_skill_element item = pair.Value;
			if (item.time_now > 0) {
				// A boosted skill burns its time twice as fast.
				item.time_now -= Time.deltaTime * (item.boost_enabled ? 2 : 1);
				if (item.time_now <= 0) {
					item.time_now = 0;
					// time_max_charged is cleared with the time, and the UI refresh below is
					// raised once for all skills that ended this frame.
					item.time_max_charged = 0;
					isEnd = true;
				}
			}
			if (item.boost_cooltime > 0) {
				item.boost_cooltime -= Time.deltaTime;
			}
		}
		if (isEnd)
		{
			Refresher.UI.Invoke ();
		}
	}

	private void Update_Mana ()
	{
		// At the base regen of 0.01 with no relic bonus, one mana point takes about 100 seconds. A
		// total of 1.3 adds 1 mana and keeps 0.3.
		time_mana += Time.deltaTime * player.ins.status.mana_regen;
		if (time_mana > 1) {
			player.ins.currency.mana.Add ((int)time_mana);
			time_mana -= (int)time_mana;

			Refresher.UI.Invoke ();
		}
	}

	public float Get_mult_now (data_skill_element skill)
	{
		// The multiplier is 1 while the skill is off, the boosted value while boost is on, and the
		// base value otherwise.
		return dic [skill].isOn ? dic [skill].boost_enabled ? Get_mult_withBoost (skill) : Get_mult_base (skill) : 1f;
	}
	public float Get_mult_base (data_skill_element skill)
	{
		return (float)skill.mult * (1 + player.ins.relic.Get_stat_now ("relic_005"));
	}
	public float Get_mult_withBoost (data_skill_element skill)
	{
		// For example, boost_mult_base 0.5, boost_mult 0.1 and mastery level 3 give base × (1 +
		// 0.5 + 0.2) = base × 1.7.
		return Get_mult_base (skill) * (1 + (float)skill.boost_mult_base + (float)skill.boost_mult * ((int)player.ins.mastery.dic["mastery_skill_boost"] - 1));
	}
	#endregion

	#region Charge
	public void Charge_skill (data_skill_element skill)
	{
		if (dic [skill].time_now > TIME_MAX) {
			ui.ins.alert.alert ("alert_skill_max");
			return;
		}

		int mana = Get_mana_need (skill);
		if (!player.ins.currency.mana.Can_Use (mana)) {
			// Potions are bought in whole units. Needing 50 mana with 20 on hand and 20 mana per
			// potion gives ceil(30 / 20) = 2 potions, which adds 40 mana before the 50 is spent.
			double mana_left = mana - (double)player.ins.currency.mana.num;
			double cnt = System.Math.Ceiling (mana_left / data.ins.setting.skill_potion_mana);
			if (!player.ins.currency.potion.Can_Use(cnt)){
				ui.ins.alert.alert ("alert_no_potion");
				return;
			}
			player.ins.currency.mana.Add (data.ins.setting.skill_potion_mana * cnt);
			player.ins.currency.potion.Use (cnt);
			sound.ins.Play_Sfx ("sfx_drink");
		}

		player.ins.currency.mana.Use (mana);
		// Charges stack on the remaining time, and the new total becomes the reference that rate
		// divides by.
		dic[skill].time_now += Get_time_add (skill);
		dic [skill].time_max_charged = dic [skill].time_now;

		anim.ins.skill.particle_skill.Play ();
		sound.ins.Play_Sfx ("sfx_fx_skill");

		player.ins.quest.Add_Task (skill.name, 1);

		Refresher.UI.Invoke ();
	}
	public float Get_time_add (data_skill_element skill)
	{
		return (int)skill.time * (1f + player.ins.skin.Get_Stat(data_skin.Type.skill).multSum);
	}
	public int Get_mana_need (data_skill_element skill)
	{
		// Each mastery level of the skill's own mastery cuts the mana cost by one.
		return (int)skill.need_mana - (int)player.ins.mastery.dic [skill.mastery.name];
	}
	#endregion

	#region Boost
	public bool Get_Boost_enabled (data_skill_element skill)
	{
		if ((int)player.ins.mastery.dic ["mastery_skill_boost"] <= 0) { return false; }
		return true;
	}
	public void Use_Boost (data_skill_element skill)
	{
		if (!Get_Boost_enabled (skill)) { return;}

		if (dic [skill].boost_cooltime > 0) {
			ui.ins.alert.alert ("alert_skill_boost_notyet");
			return;
		}
		// Turning boost on and turning it off both start the same 30-second cooldown, which
		// Update_Skill counts down.
		dic [skill].boost_enabled = !dic [skill].boost_enabled;
		dic [skill].boost_cooltime = BOOST_COOLTIME;
	}
	#endregion

	#region Auto & Potion
	public bool canAuto
	{
		get { return (int)player.ins.mastery.dic ["mastery_skill_auto"] > 0; }
	}
	public void Use_Potion ()
	{
		if (player.ins.currency.potion.Can_Use(1)) {
			if (!player.ins.currency.mana.isFull){
				player.ins.currency.potion.Use (1);
				player.ins.currency.mana.Add (data.ins.setting.skill_potion_mana);
				sound.ins.Play_Sfx ("sfx_drink");

				Refresher.UI.Invoke ();
			}else{
				ui.ins.alert.alert ("alert_max_mana");
			}
		}else{
			ui.ins.alert.alert ("alert_no_potion");
		}
	}
	#endregion
}

#region Data
public class player_skill_element
{
	public ObscuredDouble time_now;
	public double time_max_charged;

	public ObscuredBool boost_enabled;
	public ObscuredDouble boost_cooltime;

	public bool auto_enabled;

	public float rate
	{
		// The fraction left of the last charge. time_max_charged is zero after a skill ends.
		get{ return (float)(time_now / time_max_charged);}
	}
	public bool isOn
	{
		get { return time_now > 0; }
	}
}
#endregion
