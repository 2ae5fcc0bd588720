using UnityEngine;
using UnityEngine.UI;

// 지도 위의 장소 (map.pool_place 의 셀) : 누르면 배가 그 장소로 간다. 포탈 상태면 포탈로 간다.
public class map_place : SimplePool_element<data_place_element> {
	public Image icon;
	public Button button;

	void Awake() {
		Refresher.UI.AddListener(Refresh_UI);
	}

	public override void Instantiate() {
		transform.localPosition = (Vector2)Data.position;
		icon.sprite = Data.icon;
		Refresh_UI();
	}

	void Refresh_UI() {
		if (!isUsing) return;
		// Hides the whole cell, not just the button, when the place is not visible.
		gameObject.SetActive(Data.isVisible);
		button.interactable = Data.isInteractable;
	}

	public void Click() {
		if (!Data.isInteractable) return;
		// A click in portal mode ends portal mode first, so each portal selection takes one click.
		if (map.ins.state == map.State.portal) {
			map.ins.state = map.State.normal;
			player.ins.ship.Portal(Data);
		} else {
			player.ins.ship.Set_Place(Data);
		}
	}
}
