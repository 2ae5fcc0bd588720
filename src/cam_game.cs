using UnityEngine;

// 게임 카메라 : 상태에 따라 애니메이션으로 움직인다 (시작 화면, 평소, 보스/전설 싸움)
public class cam_game : MonoBehaviour {
	public enum State {
		start, idle, fight_boss, fight_legend
	}

	public Camera myCam;
	public Animator myAnim;

	public State state_now { get; private set; }

	public void Set_State(State state) {
		state_now = state;
		// The State member name is used as the Animator trigger name.
		myAnim.SetTrigger(state.ToString());
	}
}
