using UnityEngine;

// 카메라 : 모드 (게임, 지도, 컷신, 미리보기, 화면보호기) 와 배너 광고만큼의 화면 밀기
public class cam : MonoBehaviour {
	public static cam ins;

	public enum mode {
		main, map, cutscene, preview, screensaver_uiOnly, screensaver_hideAll
	}

	public cam_game game;
	public cam_map map;

	// 게임 UI (컷신과 화면보호기 전체 가림에서 숨긴다)
	public CanvasGroup canvas_ui;
	// 화면보호기 가림막 (게임 화면을 덮는다)
	public GameObject obj_screensaver;

	// 배너 (addon_admob : AdSize 320x45, 화면 아래)
	const float ADMOB_HEIGHT_DP = 45f;

	public mode mode_now { get; private set; }

	void Awake() {
		// Later instances destroy only this component, not their GameObject.
		if (ins == null) ins = this;
		else Destroy(this);
	}

	void Start() {
		Apply();
	}

	public void Set_Mod(mode target) {
		mode_now = target;
		Apply();

		Refresher.UI.Invoke();
	}

	// 씬의 버튼 (지도 열기 등) 은 번호로 부른다
	public void Set_Mod(int target) {
		Set_Mod((mode)target);
	}

	void Apply() {
		bool screensaver = mode_now == mode.screensaver_uiOnly || mode_now == mode.screensaver_hideAll;

		// Preview uses the game camera as well.
		game.myCam.enabled = mode_now == mode.main || mode_now == mode.preview;
		map.myCam.enabled = mode_now == mode.map;
		obj_screensaver.SetActive(screensaver);

		bool ui_visible = mode_now != mode.cutscene && mode_now != mode.screensaver_hideAll;
		canvas_ui.alpha = ui_visible ? 1 : 0;
		canvas_ui.interactable = ui_visible;
	}

	// 배너가 보이면 게임/지도 화면을 배너 높이만큼 올린다
	public void Set_Admob(bool isShown) {
		float offset = 0;
		if (isShown) {
			// Pixels are dp × dpi / 160, and dividing by the screen height gives a viewport
			// fraction. For example, 45 dp at 320 dpi is 90 px, about 0.047 of a 1920 px screen.
			offset = ADMOB_HEIGHT_DP * Screen.dpi / 160f / Screen.height;
		}

		// The bottom moves up and the height shrinks by the same amount, so the top edge stays at
		// 1.
		Rect rect = new Rect(0, offset, 1, 1 - offset);
		game.myCam.rect = rect;
		map.myCam.rect = rect;
	}
}
