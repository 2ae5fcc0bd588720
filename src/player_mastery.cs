/*
 * Tracks the player's level in each mastery, a map that other components read (the inventory's
 * slot count and stack size come from it). Load builds the keys from the mastery definitions. Add
 * spends cur_mastery to raise one mastery by a level.
 */
using System.Collections.Generic;
using UnityEngine;
using AeLa;
using SimpleJSON_Ex;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Events;

public class player_mastery : MonoBehaviour {
#region interface
#region awake
	void Awake() {
		Refresher.Save.AddListener(Save);
		Refresher.Load.AddListener(Load);
	}
	public Dictionary<string, ObscuredInt> dic { get; protected set; }
	public void Load() {
		dic = new Dictionary<string, ObscuredInt>();
		// Only keys defined in data are loaded. Saved keys without a definition are dropped, and
		// new definitions start at 0.
		Dictionary<string, data_mastery_element>.KeyCollection keys = data.ins.mastery.dic.Keys;
		foreach (string key in keys) {
			if (player.ins.json["mastery"][key] != null) dic.Add(key, player.ins.json["mastery"][key].AsInt);
			else dic.Add(key, 0);
		}
	}
	public void Save() {
		JSONNode json = new JSONClass();
		foreach (KeyValuePair<string, ObscuredInt> pair in dic) {
			json[pair.Key].AsInt = pair.Value;
		}
		player.ins.json["mastery"] = json;
	}
	public void Add(data_mastery_element element) {
		if (!dic.ContainsKey(element.name)) return;
		// The current level indexes the next level's price, so with 3 levels a mastery at level 3
		// is maxed.
		if (element.levels.Length <= (int)dic[element.name]) {
			ui.ins.alert.alert("alert_mastery_lv", true);
			return;
		}
		player_currency_element item_mastery = player.ins.currency.Get_dic("cur_mastery");
		if (!item_mastery.Can_Use((int)element.levels[dic[element.name]].price)) {
			ui.ins.alert.alert("alert_no_mastery", true);
			return;
		}
		// The charge is the price at the current level, taken before the increment.
		item_mastery.Use((int)element.levels[dic[element.name]].price);
		dic[element.name] ++;
		sound.ins.Play_Sfx("sfx_fx_upgrade");
		Refresher.UI.Invoke();
	}
#endregion
#endregion
}
