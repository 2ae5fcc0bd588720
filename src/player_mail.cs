/*
 * Holds a list of mails that each carry one currency reward and a text, stored under "mail" in
 * player.ins.json through the Refresher Load and Save events. Add creates a mail dated today. Use
 * pays a mail's reward into the player's currency and then deletes the mail.
 */
using System.Collections.Generic;
using UnityEngine;
using AeLa;
using SimpleJSON_Ex;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Events;

public class player_mail : MonoBehaviour {
#region interface
#region awake
	void Awake() {
		Refresher.Save.AddListener(Save);
		Refresher.Load.AddListener(Load);
	}
	public List<player_mail_element> list = new List<player_mail_element>();
	void Load () {
		list = new List<player_mail_element>();
		if (player.ins.json["mail"] != null) {
			int size = player.ins.json["mail"].Count;
			
			for (int n = 0; n < size; n++) {
				list.Add(new player_mail_element(player.ins.json["mail"][n]));
			}
		}
	}
	void Save () {
		int size = list.Count;
		// The array is replaced on every save, so claimed mails don't reappear.
		player.ins.json["mail"] = new JSONArray();
		if (size > 0) {
			for (int n = 0; n < size; n++) {
				player.ins.json["mail"].Add(list[n].toJson());
			}
		}
	}
	public void Add(CurNumPair reward, string text) {
		list.Add(new player_mail_element(reward, text, DateTime.Today));
	}
	public void Use(player_mail_element element, Vector3? effect_pos, bool isWorldPos) {
		if (!list.Contains(element)) return;
		// A full currency blocks the claim entirely, and the mail stays in the list.
		if (player.ins.currency.Get_dic(element.reward.currency.name).isFull) { ui.ins.alert.alert("alert_addon_iap_full", true); return; }
		player.ins.currency.Add_Mail(element.reward, effect_pos, isWorldPos, stringFormat.get_language("mail_overflow"));
		list.Remove(element);
		Refresher.UI.Invoke();
	}
#endregion
#endregion
}
public class player_mail_element {
	public CurNumPair reward;
	public DateTime time;
	public string text;

	/// <summary>
	/// Missing fields fall back to an empty reward, a null text and the current time.
	/// </summary>
	public player_mail_element(JSONNode json) {
		reward = new CurNumPair();
		if (json["reward"] != null) reward = new CurNumPair(data.ins.currecny.Get_Dic(json["reward"]["cur"].Value), json["reward"]["num"].AsDouble);
		if (json["text"] != null) text = json["text"].Value;
		if (json["time"] != null) {
			// Time is stored as an OLE Automation date double, matching ToOADate in toJson.
			time = DateTime.FromOADate(json["time"].AsDouble);
		} else {
			time = DateTime.Now;
		}
	}
	public player_mail_element(CurNumPair reward, string text, DateTime time) {
		this.reward = reward;
		this.text = text;
		this.time = time;
	}
	public JSONNode toJson() {
		JSONNode json = new JSONClass();
		if (text != null) json["text"] = text;
		json["time"].AsDouble = time.ToOADate();
		if (reward != null) {
			json["reward"]["cur"] = reward.currency.name;
			json["reward"]["num"].AsDouble = reward.num;
		}
		return json;
	}
}
