/*
 * Holds the skins the player owns, grouped by type, together with each skin's rank and the
 * selected skin for each type. Load rebuilds all three from player.ins.json and falls back to each
 * type's default skin when nothing was saved. Save writes them back. Buy and Upgrade spend
 * currency and raise UI refresh events, while Craft, Add and Adds change ownership without
 * charging. The stat objects in stats turn each type's owned skins and ranks into a multiplier
 * through Get_RankSum, which player_status and player_skill read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON_Ex;
using CodeStage.AntiCheat.ObscuredTypes;

public class player_skin : MonoBehaviour
{
	#region Property & Data
	/// <summary>
	/// A skin shown in place of the chosen one for its type. While it is set, selected reports it,
	/// but Save still writes _selected.
	/// </summary>
	[HideInInspector] public data_skin_element preview;

	public Dictionary<data_skin.Type, List<data_skin_element>> dic{ get;private set; }
	public Dictionary<data_skin_element, ObscuredInt> rank{get;private set;}
	public Dictionary<data_skin.Type, data_skin_element> _selected { get;private set; }

	public Dictionary<data_skin.Type, data_skin_element> selected
	{
		get
		{
			// With no preview, the live dictionary is returned, so changes made through it alter
			// the real selection. With a preview set, a new copy is built, and writes to that copy
			// are lost.
			if (preview == null)
			{
				return _selected;
			}
			else
			{
				Dictionary<data_skin.Type, data_skin_element> selectd_out = new Dictionary<data_skin.Type, data_skin_element>();
				foreach (data_skin.Type key in _selected.Keys)
				{
					if (key == preview.type)
					{
						selectd_out.Add(key, preview);
					}
					else
					{
						selectd_out.Add(key, _selected[key]);
					}
				}

				return selectd_out;
			}
		}
		set
		{
			_selected = value;
		}
	}

	public List<data_skin_element> list {
		// Flattens every owned skin across all types into a new list on each read.
		get { return dic.Values.SelectMany (x => x).ToList (); }
	}
	#endregion

	public List<player_skin_stat> stats;

	void Awake ()
	{
		Refresher.Save.AddListener (Save);
		Refresher.Load.AddListener (Load);
	}

	#region Save & Load
	public void Load ()
	{
		Dictionary<data_skin.Type, Dictionary<string, data_skin_element>>.KeyCollection allType = data.ins.skin.dic.Keys;
		dic = new Dictionary<data_skin.Type, List<data_skin_element>> ();
		rank = new Dictionary<data_skin_element, ObscuredInt> ();
		selected = new Dictionary<data_skin.Type, data_skin_element>();
		foreach (data_skin.Type type in allType) {
			if (!dic.ContainsKey (type)) {
				dic.Add (type, new List<data_skin_element> ());
			}

			// Saved skins are an array of names per type. Duplicate names are skipped, so each
			// skin gets a single rank entry.
			int cnt = player.ins.json ["skin"] [type.ToString()].Count;
			if (cnt > 0) {
				for (int i = 0; i < cnt; i++) {
					data_skin_element buy_skin = data.ins.skin.Get_dic (type, player.ins.json ["skin"][type.ToString()][i].Value);
					if (!dic [type].Contains (buy_skin)) {
						dic [type].Add (buy_skin);
						rank.Add (buy_skin, player.ins.json ["skin_rank"][buy_skin.name].AsInt);
						// A saved rank below the skin's minimum, including a missing entry that
						// reads as 0, is raised to rank_min.
						if (rank [buy_skin] < buy_skin.rank_min) {
							rank [buy_skin] = buy_skin.rank_min;
						}
					}
				}
			} else {
				// A type with no saved skins is given its default skin at its minimum rank.
				data_skin_element newOne = data.ins.skin.Get_Default (type);
				dic [type].Add (newOne);
				rank.Add (newOne, newOne.rank_min);
			}

			// The selection is looked up by the saved name for every type, even when no skin was
			// saved for it.
			selected.Add (type, data.ins.skin.Get_dic (type, player.ins.json ["skin_selected"][type.ToString()].Value));
		}
	}
	public void Save ()
	{
		// Fresh json nodes replace the old sections, so skins no longer in dic are dropped from
		// the save. Names are stored without their prefix, while ranks are keyed by the full name.
		JSONNode json_skin = new JSONClass ();
		JSONNode json_skinRank = new JSONClass ();
		Dictionary<data_skin.Type, List<data_skin_element>>.KeyCollection allType = dic.Keys;
		foreach (data_skin.Type type in allType) {

			int cnt = dic [type].Count;
			for (int i = 0; i < cnt; i++) {
				json_skin [type.ToString()] [i] = dic [type] [i].name_withoutPrefix;
				json_skinRank [dic [type] [i].name].AsInt = Get_Rank (dic [type] [i]);
			}
		}
		player.ins.json ["skin"] = json_skin;
		player.ins.json ["skin_rank"] = json_skinRank;

		JSONNode json_select = new JSONClass();
		foreach (KeyValuePair<data_skin.Type, data_skin_element> item in _selected)
		{
			json_select[item.Key.ToString()] = item.Value.name_withoutPrefix;
		}
		player.ins.json["skin_selected"] = json_select;
	}
	#endregion

	#region Rank & Stat
	public int Get_RankSum (data_skin.Type type)
	{
		int sum = 0;
		foreach (data_skin_element skin in dic [type]) {
			// Each owned skin counts 1 plus its rank. Two skins at ranks 0 and 2 give 1 + 3 = 4.
			sum += 1 + Get_Rank (skin);
		}
		return sum;
	}

	public int Get_Rank (data_skin_element skin)
	{
		return rank.ContainsKey (skin) ? rank [skin] : 0;
	}

	public player_skin_stat Get_Stat (data_skin.Type type)
	{
		// Returns the first configured stat for the type, or null if there is none.
		return (from stat in stats
			   where stat.type == type
			   select stat).FirstOrDefault ();
	}
	public string stats_toString (data_skin_element element)
	{
		return stats_toString (element, Get_Rank (element));
	}
	public string stats_toString (data_skin_element element, int rank)
	{
		// Shows one skin's own share of the stat: mult × (rank + 1) as a percent. With mult 0.05
		// at rank 2, that is 15.
		return stringFormat.get_language (string.Format ("info_stat_skin_{0}", element.type.ToString ()), (float)Get_Stat(element.type).mult * (rank + 1) * 100f);
	}
	#endregion

	#region Control
	public void Set_Skin (data_skin_element element)
	{
		// Only owned skins can be selected, and selection bypasses the preview by writing
		// _selected directly.
		if (!dic [element.type].Contains (element)) { return; }

		_selected [element.type] = element;
		player.ins.quest.Add_Task(element.name, 1);

		Refresher.Skin.Invoke ();
		Refresher.UI.Invoke ();
	}

	public void Buy (data_skin_element element, Vector3? effect_pos = null, bool isWorldPos = true, bool isEvents = false)
	{
		if (dic [element.type].Contains (element)) {
			ui.ins.alert.alert ("alert_have_skin");
			return;
		}

		if (isEvents && element.events == null){
			MyDebug.Log("IS NOT EVENTS SKIN!!");
			return;
		}

		CurNumPair price_final = new CurNumPair ();
		// Event purchases use the event's currency and price instead of the regular price. The
		// currency is then resolved by name.
		if (isEvents) {
			price_final.currency = element.events.currency;
			price_final.num = element.events.skin_price;
		} else {
			price_final = element.price;
		}
		player_currency_element currency = player.ins.currency.Get_dic (price_final.currency.name);
		if (!currency.Can_Use (price_final.num)) {
			ui.ins.alert.alert ("alert_no_currency");
			return;
		}
		currency.Use (price_final.num);

		dic [element.type].Add (element);
		if (!rank.ContainsKey (element)) {
			rank.Add (element, element.rank_min);
		}
		if (effect_pos != null) {
			ui.Effect (element, effect_pos.Value, isWorldPos);
		}

		addon.ins.social.Achievement_progress ("ACHIEVEMENT_ID_PLACEHOLDER", "IOS", 100);

		Refresher.UI.Invoke ();
	}
	public void Upgrade (data_skin_element element)
	{
		if (!dic [element.type].Contains (element)) {
			return;
		}
		if (!rank.ContainsKey (element)) {
			rank.Add (element, 0);
		}
		if (rank [element] >= element.rank_max) {
			return;
		}

		// The upgrade price depends on the current rank, and the rank stops at rank_max.
		CurNumPair price_up = element.price_upgrade (rank [element]);
		player_currency_element currency = player.ins.currency.Get_dic (price_up.currency.name);
		if (!currency.Can_Use (price_up.num)) {
			ui.ins.alert.alert ("alert_no_currency");
			return;
		}
		currency.Use (price_up.num);

		rank [element] ++;

		player.ins.record.Add_num ("record_skin_rank", 1);
		sound.ins.Play_Sfx ("sfx_fx_upgrade");
		Refresher.UI.Invoke ();
	}
	#endregion

	#region Adding,Mail
	public void Craft(data_skin_element element, int rank)
	{
		if (!dic[element.type].Contains(element))
		{
			dic[element.type].Add(element);
		}

		// Crafting grants the skin if needed, then overwrites its rank with the given value even
		// if that is below rank_min. It raises no refresh events.
		if (!this.rank.ContainsKey(element)){
			this.rank.Add(element, element.rank_min);
		}

		this.rank[element] = rank;
	}
	public void Adds(List<data_skin_element> elements, Vector3? effect_pos = null, bool isWorldPos = true)
	{
		int cnt = elements.Count;
		for (int i = 0; i < cnt; i++)
		{
			Add(elements[i], effect_pos, isWorldPos);
		}
	}
	/// <summary>
	/// Grants a skin at its minimum rank with no cost, effect or refresh. Calls that pass only the
	/// element resolve to this overload rather than the one with optional parameters.
	/// </summary>
	public void Add(data_skin_element element)
	{
		if (dic[element.type].Contains(element))
		{
			return;
		}

		dic[element.type].Add(element);
		if (!rank.ContainsKey(element)){
			rank.Add(element, element.rank_min);
		}
	}
	/// <summary>
	/// Same as the single-argument Add, but also plays the UI effect when a position is given. Adds
	/// calls this overload for each element.
	/// </summary>
	public void Add(data_skin_element element, Vector3? effect_pos = null, bool isWorldPos = true)
	{
		if (dic[element.type].Contains(element))
		{
			return;
		}

		dic[element.type].Add(element);
		if (!rank.ContainsKey(element)){
			rank.Add(element, element.rank_min);
		}
		if (effect_pos != null) {
			ui.Effect(element, effect_pos.Value, isWorldPos);
		}
	}
	#endregion

	public void Godmod_AllSkin()
	{
		// Only works while godmod.ins.isGodmod is true. The first call grants every skin at its
		// maximum rank.
		if (!godmod.ins.isGodmod) { return; }

		bool isFinish = true;
		foreach (data_skin_element element in data.ins.skin.list) {
			if (!dic [element.type].Contains (element)) {
				dic [element.type].Add (element);
				rank.Add (element, element.rank_max);
				ui.Effect (element, Vector3.zero, true);

				isFinish = false;
			}
			if (!rank.ContainsKey (element)) {
				rank.Add (element, 0);
			}
			if (rank [element] < element.rank_max) {
				rank [element] = element.rank_max;

				isFinish = false;
			}
		}

		// If nothing changed because every skin was already owned at maximum rank, ownership is
		// reset to just the default skin of each type. Repeated calls therefore switch between all
		// skins and defaults only.
		if (isFinish) 
		{
			Dictionary<data_skin.Type, Dictionary<string, data_skin_element>>.KeyCollection allType = data.ins.skin.dic.Keys;
			rank.Clear();
			foreach (data_skin.Type type in allType) {
				dic [type].Clear ();

				data_skin_element newOne = data.ins.skin.Get_Default (type);
				dic [type].Add (newOne);
				rank.Add (newOne, newOne.rank_min);
			}
        }
	}
}

#region Stat Data
[Serializable]
public class player_skin_stat
{
	public data_skin.Type type;
	public ObscuredFloat mult;
	public ObscuredInt rank;
	public data_quest_element quest;

	public player_skin_stat(data_skin.Type type, float mult)
	{
		this.type = type;
		this.mult = mult;
	}

	public bool canUse()
	{
		// The stat is usable once the character's base rank reaches the stat's rank and its quest,
		// if any, is done.
		return rank <= player.ins.character.base_rank && (quest == null || player.ins.quest.done.Contains (quest));
	}

	public float multSum
	{
		// For example, a rank sum of 4 and a mult of 0.05 give 0.2, which player_status applies as
		// a factor of 1.2.
		get { return player.ins.skin.Get_RankSum (type) * mult; }
	}
	public string multSum_toString()
	{
		return stringFormat.get_language (string.Format ("info_stat_skin_{0}", type.ToString ()), player.ins.skin.Get_Stat (type).multSum * 100f);
	}
}
#endregion
