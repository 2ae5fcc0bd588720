using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

//물고리 정보
public class player_fish : MonoBehaviour {
	//this fishes related with dimensional doorway, note "normal", "parallel" word on the names
	private const string DIMENSION_BASE = "base";
	private const string DIMENSION_PARALLEL = "parallel";
	// despite the rule "made dictionary with players and data element pair", for using json and others, 
	// we still be able to use dictionary with data element and count
	private Dictionary <data_fish_element, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> dic_base;
	private Dictionary <data_fish_element, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> dic_parallel;
	//정보
	public Dictionary<data_fish_element, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> dic {
		get {
			// Chooses the table with is_base_dimension(true), so the fake base uses the base
			// table.
			if (player.ins.dimension.is_base_dimension(true))
			{
				return dic_base;
			}
			else 
			{
				return dic_parallel;
			}	
		}
	}
	
	//보유 물고기 리스트
	public List<string> Achievement_Fishes {
		// Combines both tables so achievements are shared, and the set removes duplicates.
		get {
			HashSet<string> union_set = new HashSet<string>();
			union_set.UnionWith( get_achievement_fishes(dic_base) );
			union_set.UnionWith( get_achievement_fishes(dic_parallel) );
			return union_set.ToList();
		}
	}

	//the achievement part should be shared. so let implemente according actual place being used
	private List<string> get_achievement_fishes (Dictionary <data_fish_element, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> dict_to_check) {
		List<string> temp = new List<string>() ;
		foreach (KeyValuePair<data_fish_element, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> _pair in  dict_to_check) {
			if (_pair.Value >0)
			{
				// we need also check achievement is valid too
				if ( _pair.Key.gpgs_acheivement != "" && _pair.Key.gpgs_acheivement != null && _pair.Key.gpgs_acheivement != string.Empty ){
					temp.Add(_pair.Key.gpgs_acheivement);
				}
					
			}
		}

		return temp;
	}

	//시작
	void Awake() {
		//등록
		Refresher.Save.AddListener(Save);
		Refresher.Load.AddListener(Load);
	}

	//최고기록
	public int bestRecord {
		get {
			if (player.ins.dimension.is_base_dimension(true) )
			{
				return (int)bestRecord_base;
			}
			else 
			{
				return (int)bestRecord_parallel;
			}	
		}
		private set {
			if (player.ins.dimension.is_base_dimension(true))
			{
				bestRecord_base = value;
			}
			else 
			{
				bestRecord_parallel = value;
			}	
		}
	}
	//최고기록
	public ObscuredInt bestRecord_base {
		get;
		private set;
	}

	//최고기록
	public ObscuredInt bestRecord_parallel {
		get;
		private set;
	}

	//저장하기
	public void Save() {
		save_base();
		save_parallel();
	}

	private void save_base() {
		save_by_key(dic_base, DIMENSION_BASE);
	}

	private void save_parallel() {
		save_by_key(dic_parallel, DIMENSION_PARALLEL);
	}

	private void save_by_key(Dictionary <data_fish_element, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> target_dict, string dimension_key) {
		//보유 목록
		SimpleJSON_Ex.JSONNode temp = new SimpleJSON_Ex.JSONClass();
		// Stored by type then name, including fish at level 0.
		foreach(KeyValuePair<data_fish_element, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> value in target_dict) temp[value.Key.type.ToString()][value.Key.name_noPrefix].AsInt = value.Value;
		player.ins.json["fish"][dimension_key] = temp;
    }

	//불러오기
	public void Load() {
		load_base();
		load_parallel();
		load_bestRecord();
	}

	/// <summary>
	/// Leaves the parallel table empty rather than filled with zeros until the next load.
	/// </summary>
	public void reset_parallel_fish () {
		dic_parallel.Clear();
		bestRecord_parallel = 0;
	}
	//보유 목록
	private void load_base() {
		dic_base = new Dictionary<data_fish_element, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt>();
		load_by_key(dic_base, DIMENSION_BASE);
	}

	private void load_parallel() {
		dic_parallel = new Dictionary<data_fish_element, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt>();
		load_by_key(dic_parallel, DIMENSION_PARALLEL);
	}


	private void load_by_key(Dictionary <data_fish_element, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> target_dict, string dimension_key) {
		//보유 목록
		List<data_fish_element> list = data.ins.fish.list.ToList();
		// Each fish allowed in the dimension gets an entry, 0 if unsaved. A level of 0 therefore
		// means known but not caught. Fish of type Both appear in both tables.
		foreach(data_fish_element fish in list)
		{
			// there are some fishes doesnt participate in one dimensional, skip them, so that we grab to same data that dimensions should have
			// only for special data, we need to check one more to same value
			if (dimension_key == DIMENSION_BASE && fish.appear_dimension == Dimension_Type.Parallel)
			{
				continue;
			}
			else if (dimension_key == DIMENSION_PARALLEL && fish.appear_dimension == Dimension_Type.Base)
			{
				continue;
			}
			else
			{
				if(player.ins.json["fish"][dimension_key][fish.type.ToString()][fish.name_noPrefix] != null)
				{	
					target_dict.Add(fish, player.ins.json["fish"][dimension_key][fish.type.ToString()][fish.name_noPrefix].AsInt);
				}
				else
				{
					target_dict.Add(fish, 0);
				}
			}
			
		}
	}

	//최고기록
	private void load_bestRecord() {
		// The best record is the highest level in each table. An empty table gives 0.
		bestRecord_base = dic_base.OrderByDescending(value => (int)value.Value).Select(value => value.Value).FirstOrDefault();
		bestRecord_parallel = dic_parallel.OrderByDescending(value => (int)value.Value).Select(value => value.Value).FirstOrDefault();

	}

	//--------------------------------------------------
	//정보관련

	//물고기 추가 - 레벨 설정 (0이면 '물고기 획득 실패' 라는 처리)
	public void Add_fish(data_fish_element fish, int lv, bool show_popup = true) {
		//없으면 리턴
		if(fish == null) return;

		//레벨 0이면 추가 안됨
		if(lv == 0) return;

		//보유하고 있지 않음 : 신규
		if(dic.ContainsKey(fish) == false) dic.Add(fish, lv);

		//보유하고 있음 : 레벨이 오를때만
		else if(lv > dic[fish]) { 
			//알림창 표시(보스, 희귀 포함)
			if(show_popup) {
				if((int)dic[fish] == 0) {
					// A stored level of 0 is treated as a first catch. A higher level counts as a
					// level-up, which pops up only with the "all" setting.
					if(addon.ins.setting.popup == addon_setting.PopupType.all || addon.ins.setting.popup == addon_setting.PopupType.half) ui.ins.popup.Add_Fish(fish, ui_popup.State.isNew, lv); //신규 알림
				}
				else {
					if(addon.ins.setting.popup == addon_setting.PopupType.all) ui.ins.popup.Add_Fish(fish, ui_popup.State.isUp, lv); //레벨업 알림
				}
			}

			dic[fish] = lv;
		}

		//최고기록 갱신
		if(bestRecord < lv) bestRecord = lv;

		//업적 처리
		player.ins.quest.Add_Task(fish.name, 1);
	}

	//물고기 자동 표집여부
	public bool Auto_Success(data_fish_element fish, int lv) {
		// Mastery gates: normal fish need 1, rare 4, boss 5. Other types are not gated.
		if(fish.type == data_fish.Type.nor && (int)player.ins.mastery.dic["mastery_auto"] < 1) return false;
		if(fish.type == data_fish.Type.rare && (int)player.ins.mastery.dic["mastery_auto"] < 4) return false;
		if(fish.type == data_fish.Type.boss && (int)player.ins.mastery.dic["mastery_auto"] < 5) return false;

		return dic.ContainsKey(fish) && dic[fish] >= lv;
	}

	//물고기 - 신규여부
	public bool isNew(data_fish_element fish) {
		//보유하고 있지 않거나, 레벨이 0일 경우 true
		return dic.ContainsKey(fish) == false || dic[fish] <= 0;
	}

	//물고기 - 개인 최고기록
	public int get_fish_bestrecord(string fish_name) {
		data_fish_element temp_element = data.ins.fish.dic[fish_name];

		//보유한 물고기의 경우
		if(temp_element != null && dic.ContainsKey(temp_element)) {
			return dic[temp_element];
		}

		//보유하지 않은 물고기
		return 0;
	}

	//--------------------------------------------------
	//갓모드
	public void Godmod_AllFish() {
		// Uses the level cap for the current rank and skips legend and infinite fish. The best
		// record is then set to the character level.
		if(!godmod.ins.isGodmod) return;

		//현재 해금레벨로 물고기 리스트 제작
		int lv = data.ins.setting.Get_lvMax((int)player.ins.character.rank);
		foreach(data_fish_element fish in data.ins.fish.list) {
			if(fish.type == data_fish.Type.legend || fish.type == data_fish.Type.infinite) continue;
			else Godmod_Add_fish(fish, lv);
		}

		//최고기록 갱신
		bestRecord = (int)player.ins.character.lv;
	}

	//물고기 추가 - 레벨 설정 (0이면 '물고기 획득 실패' 라는 처리), 레벨0-보유중->보유여부 없앰, 레벨이 낮아도 갱신, 알림창 없음
	private void Godmod_Add_fish(data_fish_element fish, int lv) {
		//없으면 리턴
		if(fish == null) return;

		//레벨 0이면 추가 안됨
		if(lv == 0) return;

		//캐릭터의 최소 구매랭크보다 낮으면, 강제로 제거
		if(fish.rank_min >= player.ins.character.rank) dic.Remove(fish);

		//보유하고 있지 않음 : 신규
		else if(dic.ContainsKey(fish) == false) dic.Add(fish, lv);

		//보유하고 있음
		else dic[fish] = lv;
	}
}
