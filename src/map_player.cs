/*
 * Map marker for the player's ship. Each frame it follows the ship, draws a line to the ship's
 * place while the two positions differ, and shows the moving object while the ship moves. Sonar
 * events rescale the sonar ring and trigger its play animation.
 */
using UnityEngine;

public class map_player : MonoBehaviour {
	LineRenderer myLine;
	public GameObject obj_moving;
	Vector3 pos_player;
	Vector3 pos_target;
	Vector3 offset = new Vector3(1000, 0, -0.2f);
	void Awake() {
		myLine = GetComponent<LineRenderer>();

		game_sonar.Refresh_Sonar += Refresh_Sonar;
		Refresher.UI.AddListener(Refresh_UI);
	}

	public Transform transform_sonar;
	public Animator animator;
	public UnityEngine.UI.Image img_reach;
	void Update() {
		pos_player = player.ins.ship.position;
		transform.localPosition = pos_player;
		
		if (player.ins.ship.place != null) {
			pos_target = player.ins.ship.place.position;
			if (pos_player != pos_target) {
				myLine.enabled = true;
				// Both endpoints get the same offset, so the line keeps its length and direction.
				myLine.SetPosition(0, pos_player+offset);
				myLine.SetPosition(1, pos_target+ offset);
			} else {
				myLine.enabled = false;
			}
		} else {
			myLine.enabled = false;
		}
		obj_moving.SetActive(player.ins.ship.moving);
	}

	void Refresh_Sonar() {
		Refresh_UI();
		animator.SetTrigger("play");
	}

	void Refresh_UI() {
		img_reach.gameObject.SetActive(game.ins.sonar.isActive);
		// The sonar ring's scale equals sonar_distance on every axis.
		transform_sonar.localScale = Vector3.one * player.ins.status.sonar_distance;
	}


}
