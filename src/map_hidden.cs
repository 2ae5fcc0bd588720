using UnityEngine;

// 지도 위의 히든 포인트 (map.pool_hidden 의 셀) : 소나 가시범위 안에 있을 때만 보인다.
public class map_hidden : SimplePool_element<data_hidden_element> {
	/// <summary>
	/// Shown only while the player's hidden state reports the point in sonar sight.
	/// </summary>
	public GameObject obj_sight;

	void Awake() {
		// Pooled cells stay subscribed while idle. Refresh_UI returns early when the cell is not
		// in use.
		game_sonar.Refresh_Sonar += Refresh_UI;
		Refresher.UI.AddListener(Refresh_UI);
	}

	public override void Instantiate() {
		transform.localPosition = (Vector2)Data.position;
		Refresh_UI();
	}

	void Refresh_UI() {
		if (!isUsing) return;
		obj_sight.SetActive(player.ins.hidden.Get_isInSight(Data));
	}
}
