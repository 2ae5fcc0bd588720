/*
 * Keeps the list of real-money purchases, each with a rewarded flag. Load rebuilds the list from
 * player.ins.json, and Save writes it back as an array of item_code and rewarded pairs.
 * bought_item compares entries by reference.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

//실과금 구매내역 정보
public class player_iap : MonoBehaviour {

	//변수
	public List<player_iap_element> purchased = new List<player_iap_element>();

	//시작
	void Awake() {
		Refresher.Save.AddListener(Save);
		Refresher.Load.AddListener(Load);
	}

	//불러오기
	private void Load() {
		// A new list replaces the old one on every load, so entries never pile up.
		purchased = new List<player_iap_element>();
		if(player.ins.json["iap"]["purchased"] != null) {
			int count = player.ins.json["iap"]["purchased"].Count;
			for(int i=0; i<count; i++) {
				data_iap_element iap_data = data.ins.iap.Get_element(player.ins.json["iap"]["purchased"][i]["item_code"].Value, false);
				player_iap_element temp = new player_iap_element(iap_data, player.ins.json["iap"]["purchased"][i]["rewarded"].AsBool);
				purchased.Add(temp);
			}
		}
	}

	//저장하기
	private void Save() {
		int count = purchased.Count;
		// The array is rebuilt on every save, so entries that were removed from the list do not
		// stay in the JSON.
		player.ins.json["iap"]["purchased"] = new SimpleJSON_Ex.JSONArray();
		if(count > 0) {
			for(int i=0; i<count; i++) {
				player.ins.json["iap"]["purchased"][i]["item_code"] = purchased[i].iap_data.name_withoutPrefix;
				player.ins.json["iap"]["purchased"][i]["rewarded"].AsBool = purchased[i].rewarded;
			}
		}
	}

	//--------------------------------------------------
	//실과금

	//구매 여부
	public bool bought_item(data_iap_element iap_data) {
		foreach(player_iap_element element in purchased) {
			// This matches by reference to the data element that Load looked up.
			if(element.iap_data == iap_data) return true;
		}

		return false;
	}
}
//실과금 구매내역
public class player_iap_element {
	//시작
	public player_iap_element(data_iap_element iap_data, bool rewarded) {
		this.iap_data = iap_data;
		this.rewarded = rewarded;
	}

	//변수
	public data_iap_element iap_data {
		get;
		private set;
	}
	/// <summary>
	/// The flag stays writable and is saved, so a change to it persists.
	/// </summary>
	public bool rewarded;
}
