/*
 * Holds the pet's level and experience as two separate sets, one for the base dimension and one
 * for the parallel dimension. The lv and exp properties pick a set from the player's current
 * dimension state. Experience accumulates through Add_Exp, which levels the pet up until the
 * over-level cap. The pet counts as active only once a configured quest is done.
 */
using UnityEngine;
using AeLa;
using SimpleJSON_Ex;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Events;

public class player_pet : MonoBehaviour {
#region interface
#region awake
	void Awake() {
		Refresher.Save.AddListener(Save);
		Refresher.Load.AddListener(Load);
	}
	public void Load() {
		load_base();
		load_parallel();
	}
	void load_base() {
		// Defaults are level 1 and 0 exp when nothing was saved.
		lv_base = 1;
		if (player.ins.json["pet"]["base"]["lv"] != null) {
			lv_base = player.ins.json["pet"]["base"]["lv"].AsInt;
		}
		exp_base = 0;
		if (player.ins.json["pet"]["base"]["exp"] != null) {
			exp_base = player.ins.json["pet"]["base"]["exp"].AsFloat;
		}
	}
	void load_parallel() {
		lv_parallel = 1;
		if (player.ins.json["pet"]["parallel"]["lv"] != null) {
			lv_parallel = player.ins.json["pet"]["parallel"]["lv"].AsInt;
		}
		exp_parallel = 0;
		if (player.ins.json["pet"]["parallel"]["exp"] != null) {
			exp_parallel = player.ins.json["pet"]["parallel"]["exp"].AsFloat;
		}
	}
	public void Save() {
		player.ins.json["pet"]["base"]["lv"].AsInt = lv_base;
		player.ins.json["pet"]["base"]["exp"].AsFloat = exp_base;
		player.ins.json["pet"]["parallel"]["lv"].AsInt = lv_parallel;
		player.ins.json["pet"]["parallel"]["exp"].AsFloat = exp_parallel;
	}
	#endregion
	#region property
	ObscuredInt lv_base;
	ObscuredInt lv_parallel;
	ObscuredFloat exp_base;
	ObscuredFloat exp_parallel;
	public ObscuredInt lv {
		get {
			// Base and Fake_Base share the base values, and every other state uses the parallel
			// ones.
			if (player.ins.dimension.dimension_state == player_dimension.Dimension_State.Base || player.ins.dimension.dimension_state == player_dimension.Dimension_State.Fake_Base) return lv_base;
			return lv_parallel;
		}
		set {
			if (player.ins.dimension.dimension_state == player_dimension.Dimension_State.Base || player.ins.dimension.dimension_state == player_dimension.Dimension_State.Fake_Base) {
				lv_base = value;
			} else {
				lv_parallel = value;
			}
		}
	}
	public ObscuredFloat exp {  
		get {
			if (player.ins.dimension.dimension_state == player_dimension.Dimension_State.Base || player.ins.dimension.dimension_state == player_dimension.Dimension_State.Fake_Base) return exp_base;
			return exp_parallel;
		}
		private set {
			if (player.ins.dimension.dimension_state == player_dimension.Dimension_State.Base || player.ins.dimension.dimension_state == player_dimension.Dimension_State.Fake_Base) {
				exp_base = value;
			} else {
				exp_parallel = value;
			}
		}
	}
	/// <summary>
	/// Grows 0.5% per level: about 4.82 at level 1 and about 7.90 at level 100.
	/// </summary>
	public float exp_need { get { return (float)4.8 * Mathf.Pow((float)1.005, lv); } }
	public bool isActivated { get { return player.ins.quest.done.Contains(data.ins.setting.pet_need_quest); } }
	/// <summary>
	/// With level 10, a rate of 0.01 and an enhance of 0.5, this gives 1 + 10 × 0.01 × 1.5 = 1.15.
	/// </summary>
	public float dps_mult { get {return 1 + lv * (float)data.ins.setting.pet_dps_mult * (1 + player.ins.enhance.Get_stat_now("enhance_pet")); } }
	#endregion
	public void reset_parallel_pet() {
		lv_parallel = 1;
		exp_parallel = 0;
	}
	public void Add_Exp(float exp_input) {
		if (isActivated == false) return;
		// The input is scaled by the over-level penalty and added to the current dimension's
		// progress.
		float exp_result = exp + exp_input * player.ins.status.exp_overLv_penalty;
		if (exp_result < 0) exp_result = exp_input;
		// One call can grant several levels. Each pass subtracts the threshold before the level
		// rises, and exp exactly equal to the threshold doesn't level up. Reaching the cap
		// discards the leftover.
		while (exp_result > exp_need) {
			exp_result -= exp_need;
			Add_Lv();
			if (lv >= player.ins.status.overLv_max_now()) {
				exp_result = 0;
				break;
			}
		}
		exp = exp_result;
	}
	public void Add_Lv() {
		if (isActivated == false) return;
		anim.ins.pet.Upgrade();
		lv ++;
	}
	public void Godmod_Lv_Max() {
		if (godmod.ins.isGodmod == false) return;
		lv = player.ins.status.overLv_max_now();
	}
	#endregion
}
