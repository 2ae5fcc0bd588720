/*
 * Lets the map camera be dragged horizontally while cam is in map mode. The drag is clamped to
 * bounds taken from the positions of visible map_background objects. Refresh_Bounds recomputes the
 * bounds on each Refresher.UI event and re-clamps the camera. Update converts mouse pixel movement
 * into world distance and moves through Move_To.
 */
using System.Linq;
using UnityEngine;

// 지도 카메라 : 끌어서 좌우로 움직인다. 보이는 지도 배경 (map_background) 의 양 끝까지만.
public class cam_map : MonoBehaviour {
	public Camera myCam;

	float x_min, x_max;
	bool dragging;
	Vector3 pos_drag_last;

	void Awake() {
		Refresher.UI.AddListener(Refresh_Bounds);
	}

	public bool isMin {
		get { return transform.position.x <= x_min; }
	}

	public bool isMax {
		get { return transform.position.x >= x_max; }
	}

	// 보이는 배경의 좌우 끝 (카메라 반 폭만큼 안쪽)
	void Refresh_Bounds() {
		if (!player.isLoaded) return;

		float[] xs = FindObjectsOfType<map_background>().Where(bg => bg.visible).SelectMany(bg => bg.poses).ToArray();
		float x = transform.position.x;
		// With no visible backgrounds, both bounds collapse to the current x, which freezes
		// horizontal movement.
		if (xs.Length == 0) {
			x_min = x_max = x;
			return;
		}

		// Half the visible world width is orthographicSize times the aspect ratio. For example,
		// size 5 on a 1920x1080 screen gives about 8.89.
		float half = myCam.orthographicSize * Screen.width / Screen.height;
		x_min = xs.Min() + half;
		x_max = xs.Max() - half;
		// When the backgrounds are narrower than the view, both bounds meet at their midpoint.
		if (x_min > x_max) {
			x_min = x_max = (x_min + x_max) / 2;
		}

		Move_To(x);
	}

	void Move_To(float x) {
		Vector3 pos = transform.position;
		pos.x = Mathf.Clamp(x, x_min, x_max);
		transform.position = pos;
	}

	void Update() {
		if (cam.ins.mode_now != cam.mode.map) {
			dragging = false;
			return;
		}

		if (Input.GetMouseButton(0)) {
			if (dragging) {
				// 화면 픽셀 -> 월드 거리
				float delta = (Input.mousePosition.x - pos_drag_last.x) * myCam.orthographicSize * 2 / Screen.height;
				Move_To(transform.position.x - delta);
			}
			dragging = true;
			pos_drag_last = Input.mousePosition;
		} else {
			dragging = false;
		}
	}
}
