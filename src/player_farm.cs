/*
 * Keeps the farm's state: when gold was last collected, when the portal was last used, a craft
 * entry, and one chosen decoration per farm type. Load and Save copy this state to and from
 * player.ins.json and run when Refresher fires. The portal and reward members compare the stored
 * stamps with player.ins.time.passed. The reward scales the elapsed time, capped at a maximum, by
 * stats that come from summed craft levels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Purchasing;

//파밍 정보
public class player_farm : MonoBehaviour {

	//변수
	public ObscuredDouble time_gold;
	public ObscuredDouble time_portal;
	public data_craft_element craft;
	/// <summary>
	/// Holds one entry per farm type, and null means no pick, so the default prefab is used. Only
	/// Load adds the keys, so Save, Set_selected and the prefab and name getters need Load to have
	/// run first.
	/// </summary>
	public Dictionary<data_farm.Type, data_farm_element> selected = new Dictionary<data_farm.Type, data_farm_element>();

	//시작
	void Awake() {
		//등록
		Refresher.Save.AddListener(Save);
		Refresher.Load.AddListener(Load);
	}

	//불러오기
	public void Load() {
		//시간
		time_gold = 0;
		if(player.ins.json["farm"]["time_gold"] != null) time_gold = player.ins.json["farm"]["time_gold"].AsDouble;
		time_portal = 0;
		if(player.ins.json["farm"]["time_portal"] != null) time_portal = player.ins.json["farm"]["time_portal"].AsDouble;

		//제작
		craft = null;
		if(player.ins.json["farm"]["craft"] != null) craft = data.ins.craft.Get_element(player.ins.json["farm"]["craft"].Value);

		//선택
		foreach(data_farm.Type type in Enum.GetValues(typeof(data_farm.Type))) {
			// Adds a missing key only once, so repeated loads reuse the same dictionary.
			if(!selected.ContainsKey(type)) selected.Add(type, null);
			if(player.ins.json["farm"]["selected"][type.ToString()].Value != null) selected[type] = data.ins.farm.Get_element(player.ins.json["farm"]["selected"][type.ToString()].Value);
		}
	}

	//저장하기
	public void Save() {
		//시간
		player.ins.json["farm"]["time_gold"].AsDouble = time_gold;
		player.ins.json["farm"]["time_portal"].AsDouble = time_portal;

		//제작
		if(craft != null) player.ins.json["farm"]["craft"] = craft.name_withoutPrefix;

		//선택
		player.ins.json["farm"]["selected"] = new SimpleJSON_Ex.JSONClass();
		foreach(data_farm.Type type in Enum.GetValues(typeof(data_farm.Type))) {
			// Writes only the types that have a pick, so types without one are absent from the
			// fresh JSON object.
			if(selected[type] != null) player.ins.json["farm"]["selected"][type.ToString()] = selected[type].name_withoutPrefix;
		}
	}

	//--------------------------------------------------
	//능력치

	//능력치 - 레벨 총합
	public int Get_level_sum(data_farm.Type type) {
		// Takes the craft entry of every farm element of this type, whether or not it is owned,
		// and lets the player's craft data sum their levels.
		List<data_craft_element> craft_list = data.ins.farm.elements.Where(element => element.type == type).Select(element => element.craft).ToList();
		return player.ins.craft.Get_level_sum(craft_list);
	}

	//능력치 - 성능 총합
	public float Get_status_sum(data_farm.Type type) {
		// With a level sum of 5 and a per-type factor of 0.02, the result is 0.1.
		return Get_level_sum(type) * data.ins.farm.status[type];
	}

	//능력치 - 성능 총합 텍스트
	public string Get_status_sum_text(data_farm.Type type) {
		string stat_name = stringFormat.get_language("total");
		// Multiplies by 100 so a fraction shows as a percent, for example 0.1 becomes 10.
		string stat_value = stringFormat.get_language(string.Format("stat_craft_farm_{0}", type), Get_status_sum(type) * 100f);
		return string.Format("{0} : {1}", stat_name, stat_value);
	}

	//능력치 - 레벨
	public int Get_level(data_farm_element element) {
		return (int)player.ins.craft.Get_element(element.craft).lv;
	}

	//능력치 - 성능
	public float Get_status(data_farm_element element) {
		return Get_level(element) * data.ins.farm.status[element.type];
	}

	//능력치 - 설명
	public string Get_status_text(data_farm_element element) {
		return stringFormat.get_language(string.Format("stat_craft_farm_{0}", element.type), Get_status(element) * 100f);
	}

	//--------------------------------------------------
	//포탈

	//포탈 - 준비됨
	public bool portal_isReady {
		get {
			// The portal is ready once the cooldown has passed since the last use. Right after a
			// load with no stored stamp, time_portal is 0.
			return player.ins.time.passed >= (double)time_portal + portal_time_cool;
		}
	}

	//포탈 - 남은 시간
	public double portal_time_left {
		get {
			// Becomes zero or negative once portal_isReady is true.
			return (double)time_portal + portal_time_cool - player.ins.time.passed;
		}
	}

	//포탈 - 쿨타임
	public double portal_time_cool {
		get {
			return data.ins.farm.portal_time_base;
		}
	}

	//포탈 - 사용
	public void portal_use() {
		if(portal_isReady == false) return;
		// Using the portal stamps the current time and starts the next cooldown.
		time_portal = player.ins.time.passed;
	}

	//--------------------------------------------------
	//보상

	//보상 - 수령가능
	public bool reward_canGet {
		get {
			return (player.ins.time.passed - (double)time_gold) > data.ins.farm.reward_time_min;
		}
	}

	//보상 - 최대 시간
	public bool reward_isFull {
		get {
			return player.ins.time.passed >= (double)time_gold + reward_time_max;
		}
	}

	//보상 - 최대 시간
	public double reward_time_max {
		get {
			// The sub stat stretches the cap. With a base of 3600 and a sub sum of 0.5, the cap is
			// 5400.
			return data.ins.farm.reward_time_max_base * (1f + Get_status_sum(data_farm.Type.sub));
		}
	}

	//보상 - 소모할 시간
	public double reward_time_need {
		get {
			//보상 시간 계산
			double time = (double)time_gold + reward_time_max - player.ins.time.passed;
			// Clamps at zero once the reward has reached its cap.
			if(time < 0d) time = 0d;
			return time;
		}
	}

	//보상
	public void Get_reward(Vector3? effect_pos, bool isWorldPos) {
		//보상 시간 계산
		double time = player.ins.time.passed - (double)time_gold;
		// The cap is read once here and used for the clamp below. With 7200 elapsed and a cap of
		// 5400, the reward counts 5400.
		double time_max = reward_time_max;

		//수령가능
		if(time < data.ins.farm.reward_time_min) return;

		//시간 제한
		if(time > time_max) time = time_max;

		//보상 배율 계산
		double reward_mult = data.ins.farm.reward_mult_base * (1f + Get_status_sum(data_farm.Type.gold)) * time;

		//돈 보상
		CurNumPair gold = new CurNumPair(player.ins.currency.gold.element, 0);
		// Gold is scaled by the best record, the player's gold multiplier and the time-based
		// multiplier.
		gold.num = data.ins.setting.Get_gold(player.ins.fish.bestRecord) * player.ins.status.gold_mult * reward_mult;
		player.ins.currency.Add(gold, effect_pos, isWorldPos);

		//경험치 보상
		double exp = data.ins.setting.Get_exp(player.ins.fish.bestRecord, (int)player.ins.character.lv) * player.ins.status.exp_mult * reward_mult;
		// Experience also uses the character level and is cast to float for Add_Exp.
		player.ins.character.Add_Exp((float)exp);

		//알림
		ui.ins.alert.alert("alert_currency_get", true, gold.currency.toStringFormat(gold.num));

		//보상 시간 초기화
		time_gold = player.ins.time.passed;
	}

	//--------------------------------------------------
	//장식

	//장식 - 선택
	public void Set_selected(data_farm_element element) {
		// Decorations whose craft level is zero or below can't be chosen. Choosing the current
		// pick again returns before the sound and refresh play.
		if(Get_level(element) <= 0) return;
		if(selected[element.type] == element) return;
		// Refresher.Skin below lets listeners pick up the new prefab from Get_selected_prefab.
		selected[element.type] = element;

		//소리
		sound.ins.Play_Sfx("sfx_wood_neg");

		//갱신
		Refresher.Skin.Invoke();
	}

	//장식 - 프리팹
	public GameObject Get_selected_prefab(data_farm.Type type) {
		//선택한게 있을 경우
		if(selected[type] != null) return selected[type].prefab;

		//선택한게 없을경우 : 기본 프리팹
		else return data.ins.farm.prefab_default(type);
	}

	//장식 - 프리팹 - 이름
	public string Get_selected_name(data_farm.Type type) {
		//선택한게 있을 경우
		if(selected[type] != null) return selected[type].name;

		//선택한게 없을경우 : 기본 프리팹
		else return null;
	}
}
