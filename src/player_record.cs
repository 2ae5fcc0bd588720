/*
 * Holds a counter and a claimed reward step for each record defined in data, keyed by record name.
 * Add_num raises a counter and forwards the same name and amount to quest tasks, and Can_reward
 * compares a counter with the next reward threshold.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SimpleJSON_Ex;
using CodeStage.AntiCheat.ObscuredTypes;

public class player_record : MonoBehaviour
{
	public Dictionary<string, player_record_element> dic { get; private set; }

	void Awake ()
	{
		Refresher.Save.AddListener (Save);
		Refresher.Load.AddListener (Load);
	}

	#region Save & Load
	public void Load ()
	{
		dic = new Dictionary<string, player_record_element> ();
		foreach (KeyValuePair<string, data_record_element> pair in data.ins.record.dic) {
			// Entries come from the data table, so saved records absent from data are dropped and
			// new records start at zero.
			dic.Add (pair.Key, new player_record_element (pair.Value, player.ins.json ["record"] [pair.Key]));
		}
	}
	public void Save ()
	{
		player.ins.json ["record"] = new JSONClass ();
		foreach (KeyValuePair<string, player_record_element> pair in dic) {
			player.ins.json ["record"] [pair.Key] = pair.Value.toJson ();
		}
	}
	#endregion

	public player_record_element Get_Dic (string name)
	{
		return dic.ContainsKey (name) ? dic [name] : null;
	}

	public void Add_num (string name, int num = 1)
	{
		if (num <= 0) { return; }

		player_record_element element = Get_Dic (name);
		if (element != null) {
			element.num += num;
		}

		// Forwarded even when no record has this name, so any named event can still advance quest
		// tasks.
		player.ins.quest.Add_Task (name, num);
	}

	public bool Has_Can_reward
	{
		get { return dic.Values.Any (element => element.Can_reward); }
	}
}

public class player_record_element
{
	public data_record_element element { get; private set; }
	public ObscuredDouble num;
	// 받은 보상 단계
	public ObscuredInt rank;

	public player_record_element (data_record_element element, JSONNode json)
	{
		this.element = element;
		num = 0;
		if (json ["num"] != null) { num = json ["num"].AsDouble; }
		rank = 0;
		if (json ["rank"] != null) { rank = json ["rank"].AsInt; }
	}

	public JSONNode toJson ()
	{
		JSONNode json = new JSONClass ();
		json ["num"].AsDouble = num;
		json ["rank"].AsInt = rank;
		return json;
	}

	public bool isZero
	{
		get { return num <= 0; }
	}

	public bool Can_reward
	{
		get {
			int need = element.reward_need_now (rank);
			// A non-positive need means there is no further step to claim; otherwise a count of 50
			// against a need of 40 can claim.
			return need > 0 && num >= need;
		}
	}
}
