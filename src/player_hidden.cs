using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

//히든 포인트
public class player_hidden : MonoBehaviour {

	//시작
	void Awake() {
		//등록
		Refresher.Save.AddListener(Save);
		Refresher.Load.AddListener(Load);
		Refresher.Initiate.AddListener(Initiate);
		elements = new List<data_hidden_element>();
	}

	//불러오기
	private void Load() {
		//히든 포인트
		elements.Clear();
		if(player.ins.json["hidden"]["elements"] != null) {
			int count = player.ins.json["hidden"]["elements"].Count;
			for(int i=0; i<count; i++) {
				// Saved ids that no longer resolve to data are dropped, so a removed element
				// shrinks the list instead of stopping the load.
				data_hidden_element temp_element = data.ins.hidden.Get_element(player.ins.json["hidden"]["elements"][i].Value, false);
				if(temp_element != null) elements.Add(temp_element);
			}
		}

		//난수
		if(player.ins.json["hidden"]["rand"] != null) rand = player.ins.json["hidden"]["rand"].AsFloat;
	}

	//저장하기
	private void Save() {
		//히든 포인트
		if(elements.Count > 0) {
			// The array is replaced rather than appended to, so ids from an earlier save do not
			// pile up.
			player.ins.json["hidden"]["elements"] = new SimpleJSON_Ex.JSONArray();
			foreach(var element in elements)  player.ins.json["hidden"]["elements"].Add(element.name_withoutPrefix);
		}

		//난수
		player.ins.json["hidden"]["rand"].AsFloat = rand;
	}

	//초기화
	private void Initiate() {
		//히든 포인트
		Set_elements();
	}

	//--------------------------------------------------
	//히든 포인트

	//히든 포인트
	public List<data_hidden_element> elements {
		get; 
		private set;
	}

	//난수
	public ObscuredFloat rand {
		get;
		private set;
	}

	//히든 포인트 - 사용
	public void Use_element(data_hidden_element element) {
		if(elements.Contains(element) == false) return;
		elements.Remove(element);
		// Only the used element's group is refilled back to its quota.
		Set_elements(element.group);

		map.ins.Refresh_Hidden();
	}

	//히든 포인트들 세팅
	public void Set_elements() {
		//그룹 갯수만큼 반복
		foreach(data_hidden_group group in data.ins.hidden.groups) {
			Set_elements(group);
		}

		map.ins.Refresh_Hidden();
	}

	//히든 포인트들 세팅
	public void Set_elements(data_hidden_group group) {
		//구매한 적당히 얻을 수 있는 목록
		List<data_hidden_element> elements_canUse = group.elements_canUse((int)player.ins.character.rank);

		//유저의 해당 그룹에서 획득가능한 갯수
		int num = Mathf.FloorToInt(elements_canUse.Count * (float)group.num_mult_inGroup);

		//획득개수가 있을 경우
		if(num > 0) {
			List<data_hidden_element> elements_inGroup = elements.Where(el => el.group == group).ToList();
			int num_modify = num - elements_inGroup.Count;

			//부족한 양이 있을경우 : 추가로 보강
			if(num_modify > 0) {
				// Elements already placed are excluded, so the same element is never picked twice
				// within a group.
				elements_canUse = elements_canUse.Except(elements_inGroup).ToList();
				for(int i=0; i<num_modify; i++) {
					// Random.value can return exactly 1, so the index is clamped to Count - 1.
					// Example: rand 0.5 with 6 candidates picks index 3.
					data_hidden_element newbie = elements_canUse[Mathf.Min(Mathf.FloorToInt(rand * elements_canUse.Count), elements_canUse.Count - 1)];
					// The next roll is drawn after the pick and saved with the player, so after a
					// reload the next pick comes from the stored roll.
					rand = UnityEngine.Random.value;

					elements.Add(newbie);
					elements_canUse.Remove(newbie);
				}
			}
		}
	}

	//히든 포인트 - 표시 가능한 목록
	public List<data_hidden_element> Get_elements_inReach() {
		float distance = player.ins.status.sonar_reach;
		return elements.Where(el => Vector2.Distance(el.position,  player.ins.ship.position) <= distance).ToList();
	}

	//히든 포인트 - 표시 가능한 목록
	public List<data_hidden_element> Get_elements_inSight() {
		float distance = player.ins.status.sonar_distance;
		return elements.Where(el => Vector2.Distance(el.position, player.ins.ship.position) <= distance).ToList();
	}

	//히든 포인트
	public float Get_Distance(data_hidden_element element) {
		return Vector2.Distance(element.position, player.ins.ship.position);
	}

	//히든 포인트 - 가시범위 여부
	public bool Get_isInSight(data_hidden_element element) {
		return Get_Distance(element) <= player.ins.status.sonar_distance;
	}
}
