/*
 * Keeps per-place progress (charge timer, random value, level) for every place definition, plus a
 * second copy for each non-constant place in the parallel dimension. It also tracks the current
 * legend place and whether it has been upgraded with essence. Load and Save run through Refresher
 * and the "place" section of player.ins.json.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using AeLa;
using SimpleJSON_Ex;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Events;

public class player_place : MonoBehaviour {
 	/// <summary>
 	/// A legend upgrade costs this much essence and needs the place at LEGEND_ESSENCE_LV.
 	/// </summary>
 	public const int LEGEND_ESSENCE_NUM = 250;
	public const int LEGEND_ESSENCE_LV = 8;
#region interface
#region awake
	void Awake() {
		Refresher.Save.AddListener(Save);
		Refresher.Load.AddListener(Load);
	}
	public Dictionary<string, player_place_element> dic { get; private set; }
	public player_place_element Get_dic (string name) {
		// Returns null for unknown names.
		if (dic.ContainsKey(name)) {
			return dic[name];
		}
		return null;
	}
	public player_place_element Get_dic (data_place_element place) {
		if (place == null) return null;
		return Get_dic(place.name);
	}
	data_place_element _place_legend;
	ObscuredInt place_legend_next;
	/// <summary>
	/// A legend place exists only while the trace currency is at its maximum. Otherwise the cache
	/// is cleared and null is returned. The first read at the maximum takes the stored index among
	/// legend places with rank up to the base rank, rolls the index for next time and clears the
	/// upgrade flag. The pick then stays until trace drops below the maximum.
	/// </summary>
	public data_place_element place_legend {
		get {
			if (player.ins.currency.trace.num >= player.ins.currency.trace.element.max) {
				if (_place_legend == null) {
					List<data_place_element> legendList = data.ins.place.list.Where(p => p.rank <= player.ins.character.base_rank && p.type == data_place.Type.legend).ToList();
					_place_legend = legendList[(int)place_legend_next];
					place_legend_next = Random.Range(0, legendList.Count);
					place_legend_upgrade = false;
				}

				return _place_legend;
			}
			_place_legend = null;
			return _place_legend;
		}
	}
	public ObscuredBool place_legend_upgrade;
	public bool legend_canUpgrade {
		get {
			if (place_legend == null) return false;
			if (place_legend_upgrade == true) return false;
			if (dic[place_legend.name].lv < LEGEND_ESSENCE_LV) return false;
			if (player.ins.character.base_rank < data.ins.currecny.essence.rank) return false;
			if (player.ins.currency.essence.num < LEGEND_ESSENCE_NUM) return false;
			return true;
		}
	}
	public void Upgrade_Legend () {
		if (!legend_canUpgrade) return;
		// Runs on confirmation and rechecks essence, since it may have changed. It refuses during
		// a legend fight.
		System.Action warning = () => {
			if (!player.ins.currency.essence.Can_Use(LEGEND_ESSENCE_NUM)) {
				ui.ins.alert.alert("alert_need_essence", true);
				return;
			}
			if (game.ins.Is_Fighting_Legend) {
				ui.ins.alert.alert("alert_legend_infight", true);
				return;
			}
			player.ins.currency.essence.Use(LEGEND_ESSENCE_NUM);
			player.ins.place.place_legend_upgrade = true;
			ui.ins.alert.alert("alert_place_legend_upgrade", true);
			sound.ins.Play_Sfx("sfx_fx_skill");
			Refresher.UI.Invoke();
		};
		ui.ins.warning.Add("warning_place_legend", "continue", "cancel", warning, LEGEND_ESSENCE_NUM, player.ins.currency.essence.num);
	}
	void Load() {
		dic = new Dictionary<string, player_place_element>();
		Dictionary<string, data_place_element>.KeyCollection keys = data.ins.place.dic.Keys;
		foreach (string key in keys) {
			load_by_key(key);
            // Each non-constant place gets a second entry under key + "_parallel", built with the
            // base key so both entries refer to the same place data.
            if (!data.ins.place.dic[key].constant) load_by_key_parallel(key);
		}
		_place_legend = null;
		string place_legend_string = player.ins.json["place_legend"].Value;
		if (!string.IsNullOrEmpty(place_legend_string) && data.ins.place.dic.ContainsKey(place_legend_string)) {
			_place_legend = data.ins.place.dic[place_legend_string];
		}
		place_legend_next = 0;
		if (player.ins.json["place_legend_next"] != null) {
			place_legend_next = player.ins.json["place_legend_next"].AsInt;
		}
		place_legend_upgrade = false;
		if (player.ins.json["place_legend_upgrade"] != null) {
			place_legend_upgrade = player.ins.json["place_legend_upgrade"].AsBool;
		}
	}
	void load_by_key(string key) {
		if (player.ins.json["place"][key] != null) {
			// A place with no saved entry starts at zero values.
			dic.Add(key, new player_place_element(key, player.ins.json["place"][key]["time_charge_next"].AsInt, player.ins.json["place"][key]["rand"].AsInt, player.ins.json["place"][key]["lv"].AsInt));
		} else {
			dic.Add(key, new player_place_element(key, 0, 0, 0));
		}
	}
	void load_by_key_parallel(string key) {
        string parallel_key = key + "_parallel";
        if (player.ins.json["place"][parallel_key] != null) {
            dic.Add(parallel_key, new player_place_element(key, player.ins.json["place"][parallel_key]["time_charge_next"].AsInt, player.ins.json["place"][parallel_key]["rand"].AsInt, player.ins.json["place"][parallel_key]["lv"].AsInt));
        } else {
            dic.Add(parallel_key, new player_place_element(key, 0, 0, 0));
        }
    }
    void Save() {
		// Every entry is written under its dictionary key, including the parallel ones, matching
		// load_by_key_parallel.
		foreach (KeyValuePair<string, player_place_element> pair in dic) {
			player.ins.json["place"][pair.Key]["time_charge_next"].AsInt = pair.Value.time_charge_next;
			player.ins.json["place"][pair.Key]["rand"].AsInt = pair.Value.rand;
			player.ins.json["place"][pair.Key]["lv"].AsInt = pair.Value.lv;
		}

		// Written only while a legend place is set.
		if (_place_legend != null) player.ins.json["place_legend"] = _place_legend.name;
		player.ins.json["place_legend_next"].AsInt = place_legend_next;
		player.ins.json["place_legend_upgrade"].AsBool = place_legend_upgrade;
	}
	#endregion
	#region place
	/// <summary>
	/// The Dictionary indexer throws if these keys are absent from the place data.
	/// </summary>
	public player_place_element special_002 { get { return dic["place_special_002"]; } }
	public player_place_element farm { get { return dic["place_farm_000"]; } }
	#endregion
	public void Godmod_LvAll () {
		if (godmod.ins.isGodmod == false) return;
		foreach (KeyValuePair<string, player_place_element> pair in dic) pair.Value.Godmod_LvMax();
	}
#endregion
}
