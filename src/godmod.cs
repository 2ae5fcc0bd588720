/*
 * Debug singleton of cheat tools. Every tool except Reset_Data and Toggle_Show_Map_Charge_Time
 * returns early unless isGodmod holds. Most tools call Set_Godmod on the player settings, and many
 * invoke Refresher.UI so views redraw. The three multipliers store a raw value and report it
 * scaled by a fixed rate, or exactly 1 outside godmod.
 */
using UnityEngine;
using System.Linq;

public class godmod : MonoBehaviour {
	public static godmod ins;
	void Awake() {
		if (ins != null) {
			Destroy(this);
			return;
		}

		ins = this;
	}

	#region gpgs
	public string GPGS_ID;
	public string GPGS_NICKNAME;
	#endregion


	#region tools

	/// <summary>
	/// Scales the stored value. A stored 1 gives a multiplier of 1 + 1 * 300 = 301.
	/// </summary>
	float time_rate = 300;
	float _time_mult;
	public float time_mult {
		get {
			if (isGodmod) {
				return 1 + _time_mult * time_rate;
			} else {
				return 1;
			}
		}
		set {
			if (isGodmod) {
				_time_mult = value;
				player.ins.setting.Set_Godmod();
			} else {
				// Outside godmod the stored value is zeroed, and the getter still reports 1.
				_time_mult = 0;
			}
		}
	}
	float speed_rate = 40;
	float _speed_mult;
	public float speed_mult {
		get {
			if (isGodmod) {
				return 1 + _speed_mult * speed_rate;
			} else {
				return 1;
			}
		}
		set {
			if (isGodmod) {
				player.ins.setting.Set_Godmod();
				_speed_mult = value;
			} else {
				_speed_mult = 0;
			}
		}
	}
	float haste_rate = 30;
	float _haste_mult;
	public float haste_mult {
		get {
			if (isGodmod) {
				return 1 + _haste_mult * haste_rate;
			} else {
				return 1;
			}
		}
		set {
			if (isGodmod) {
				player.ins.setting.Set_Godmod();
				_haste_mult = value;
				// Reads the getter after storing, so a value of 0.1 sets timeScale to 1 + 0.1 * 30
				// = 4.
				Time.timeScale = haste_mult;
			} else {
				_haste_mult = 0;
			}
		}
	}
	public bool isGodmod {
		get {
			// In the editor the check short-circuits. In a build it needs Main.ins and its
			// BuildOptions to exist.
			return Application.isEditor || Main.ins.BuildOptions.Godmod;
		}
	}

	#region char
	public void Set_Rank(int rank) {
		if (!isGodmod) {
			return;
		}

		player.ins.character.Godmod_Set_Rank(rank);
		player.ins.setting.Set_Godmod();
	}
	#endregion

	#region Set_Lv
	public void Set_AllLvMax() {
		if (!isGodmod) {
			return;
		}

		player.ins.character.Godmod_Set_Lv_Max();
		player.ins.character.Godmod_Rod_Max();
		// The loop bound comes from the data settings, so player.ins.turret must have at least
		// that many entries.
		int count = data.ins.setting.turret.Length;
		for (int i = 0; i < count; i++) {
			player.ins.turret[i].Godmod_LvMax();
		}
		player.ins.pet.Godmod_Lv_Max();
		player.ins.place.Godmod_LvAll();
		player.ins.enhance.Godmod_AllMax();

		player.ins.setting.Set_Godmod();
		Refresher.UI.Invoke();
	}
	/// <summary>
	/// Does the same as Set_AllLvMax, except it skips maxing enhance.
	/// </summary>
	public void Set_BaseLvMax() {
		if (!isGodmod) {
			return;
		}

		player.ins.character.Godmod_Set_Lv_Max();
		player.ins.character.Godmod_Rod_Max();
		int count = data.ins.setting.turret.Length;
		for (int i = 0; i < count; i++) {
			player.ins.turret[i].Godmod_LvMax();
		}
		player.ins.pet.Godmod_Lv_Max();
		player.ins.place.Godmod_LvAll();
		
		player.ins.setting.Set_Godmod();
		Refresher.UI.Invoke();
	}
	/// <summary>
	/// Runs the same steps as Set_AllLvMax.
	/// </summary>
	public void Set_AllLvMax_Over() {
		if (!isGodmod) {
			return;
		}

		player.ins.character.Godmod_Set_Lv_Max();
		player.ins.character.Godmod_Rod_Max();
		int count = data.ins.setting.turret.Length;
		for (int i = 0; i < count; i++) {
			player.ins.turret[i].Godmod_LvMax();
		}
		player.ins.pet.Godmod_Lv_Max();
		player.ins.place.Godmod_LvAll();
		player.ins.enhance.Godmod_AllMax();

		player.ins.setting.Set_Godmod();
		Refresher.UI.Invoke();
	}
	#endregion

	#region Currency
	public void Add_Currency(data_currency_element currency) {
		if (!isGodmod) {
			return;
		}

		player_currency_element currency_en = player.ins.currency.Get_dic(currency.name);
		// Acts as a toggle: a full currency has its whole current amount passed to Use, and any
		// other currency is filled to max.
		if (currency_en.isFull) {
			currency_en.Use(currency_en.num);
		} else {
			currency_en.Godmod_GetMax();
		}
		player.ins.setting.Set_Godmod();
		Refresher.UI.Invoke();
	}
	public void Add_Currency_Event() {
		if (!isGodmod) {
			return;
		}
		if (addon.ins.www.events == null) {
			return;
		}
		// Takes the currency of the first event that has one. It is null when no event has a
		// currency.
		var target_currency = addon.ins.www.events
			.Where((data_events_element events) => events.currency != null)
			.Select((data_events_element events)=>events.currency)
			.FirstOrDefault();

		if (target_currency != null) {
			player_currency_element target_e = player.ins.currency.Get_dic(target_currency.name);
			if (target_e.isFull) {
				target_e.Use(target_e.num);
			} else {
				target_e.Godmod_GetMax();
			}
			player.ins.setting.Set_Godmod();
			Refresher.UI.Invoke();
		}
	}
	#endregion

	#region item
	public void Add_ItemRand() {
		if (!isGodmod) {
			return;
		}
		player.ins.inven.Godmod_ItemRand();
		player.ins.setting.Set_Godmod();
	}
	public void Remove_ItemAll() {
		if (!isGodmod) {
			return;
		}
		player.ins.inven.Godmod_RemoveAll();
		player.ins.setting.Set_Godmod();
	}
	#endregion

	#region Admob
	public void Admob_off() {
		if (!isGodmod) {
			return;
		}
		player.ins.setting.Set_RemoveAD();
		player.ins.setting.Set_Godmod();
	}
	public void Admon_on() {
		if (!isGodmod) {
			return;
		}
		addon.ins.admob.Show();
		player.ins.setting.Set_Godmod();
	}
	#endregion

	#region FIsh
	public void Set_AllFish() {
		if (!isGodmod) {
			return;
		}
		player.ins.fish.Godmod_AllFish();
		player.ins.setting.Set_Godmod();
		Refresher.UI.Invoke();
	}
	#endregion
	#region skin
	public void Set_AllSkin() {
		if (!isGodmod) {
			return;
		}
		player.ins.skin.Godmod_AllSkin();
		player.ins.setting.Set_Godmod();
		Refresher.UI.Invoke();
	}
	#endregion

	#region craft
	public void Set_AllCraft() {
		if (!isGodmod) {
			return;
		}
		player.ins.craft.Godmod_All();
		player.ins.setting.Set_Godmod();
		Refresher.UI.Invoke();
	}
	#endregion

	public GameObject ui_addon;
	public void Hide_AddonUI() {
		if (!isGodmod) {
			return;
		}
		// Each call flips the add-on UI between shown and hidden.
		ui_addon.SetActive(!ui_addon.activeSelf);
		player.ins.setting.Set_Godmod();
	}

	public void Fish_OnePunch() {
		if (!isGodmod) {
			return;
		}
		// Deals damage equal to the remaining life, flagged as a crit.
		game.ins.Fight_Attack(game.ins.life_left, true);
		player.ins.setting.Set_Godmod();
	}


	#region quest
	public void Quest_Dond(data_quest_element quest) {
		if (!isGodmod) {
			return;
		}
		player.ins.quest.Godmod_TaskDone(quest);
		player.ins.setting.Set_Godmod();
	}
	public void Quest_All() {
		if (!isGodmod) {
			return;
		}
		player.ins.quest.Godmod_QuestAll();
		player.ins.setting.Set_Godmod();
	}
	#endregion
	public void Show_Ads() {
		if (!isGodmod) {
			return;
		}
		player.ins.setting.Set_Godmod();

		addon.ins.ads.Show(() => {
			ui.ins.alert.alert("ADS DONE", true);
		});
	}
	public bool block_unity_ads;
	public void Block_Unity_Ads_Clicked() {
		if (!isGodmod) {
			return;
		}
		player.ins.setting.Set_Godmod();

		block_unity_ads = !block_unity_ads;
	}

	public void Reset_Data() {
		// Not gated by isGodmod. The reset runs only if the warning's agree option is chosen.
		ui.ins.warning.Add("Reset?", "agree", "cancel", () => {
			player.ins.Reset();
		});
	}

	public void Craft_Full() {
		if (!isGodmod) {
			return;
		}
		player.ins.setting.Set_Godmod();

		data_place_element place = player.ins.ship.place_now;
		if (place != null) {			
			// Only when the current place has a craft and the player has an element for it is that
			// element filled.
			if (player.ins.place.Get_dic(place).craft != null) {
				player_craft_element elem = player.ins.craft.Get_element(player.ins.place.Get_dic(place).craft);
				if (elem != null) {
					elem.Godmod_Full();
					Refresher.UI.Invoke();
				}
			}
		}
	}

	#region mastery

	public void Mastery_Max() {
		if (!isGodmod) {
			return;
		}

		player.ins.setting.Set_Godmod();

		var keys = data.ins.mastery.dic.Keys;
		// Acts as a toggle: if any key is below its level count, every key is set to its count;
		// otherwise every key is reset to 0.
		if (is_mastery_max()==false) {
			foreach (string key in keys) {
				player.ins.mastery.dic[key]= data.ins.mastery.dic[key].levels.Length;
			}
		} else {
			foreach (string key in keys) {
				player.ins.mastery.dic[key] = 0;
			}
		}
		Refresher.UI.Invoke();
	}

	bool is_mastery_max() {
		var keys = data.ins.mastery.dic.Keys;

		foreach (string key in keys) {
			// Reading throws KeyNotFoundException if the player dictionary lacks a key the data
			// has. An empty data dictionary counts as maxed.
			if (player.ins.mastery.dic[key] != data.ins.mastery.dic[key].levels.Length) {
				return false;
			}
		}

		return true;
	}

	#endregion

	#region relic
	public void Relic_Max() {
		if (!isGodmod) {
			return;
		}

		player.ins.setting.Set_Godmod();

		// Acts as a toggle like Mastery_Max: it maxes every relic unless all are already maxed, in
		// which case it resets them. An empty list counts as maxed.
		if (is_relic_max()==false) {
			foreach (player_relic_element element in player.ins.relic.list) {
				element.godmod_set_max_level();
			}
		} else {
			foreach (player_relic_element element in player.ins.relic.list) {
				element.godmod_reset_level();
			}
		}
		Refresher.UI.Invoke();
	}
	bool is_relic_max() {
		foreach (player_relic_element element in player.ins.relic.list) {
			if (!element.isLvMax) {
				return false;
			}
		}
		return true;
	}
	#endregion


	public bool show_map_charge_time { get; private set; }
	/// <summary>
	/// Not gated by isGodmod.
	/// </summary>
	public void Toggle_Show_Map_Charge_Time() {
		show_map_charge_time = !show_map_charge_time;
	}
	#endregion
}
