using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Candlelight.UI;


// Cutscene 오브젝트의 최상위 스크립트.
// 대부분의 컷씬 연출 및 클래스 간 상호작용은 이 스크립트를 통해 이루어짐
public class GarlicCutsceneController : MonoBehaviour 
{
	public GarlicScreenFader screenFader;
	public cutscene_letterbox_controller letterboxBottom;
	public cutscene_letterbox_controller letterboxTop;
	public float letterboxSpawnTime = 1.5f;

	public float letterToPrintPerSecond = 4f;

	public GarlicCutscene_Cutscene cutscene;
	public GameObject cutsceneEventObject;
	
	public GameObject scriptPanelObject;
	public UnityEngine.UI.Image cutscenePortraitUI;
	public HyperText cutsceneTextUI;
	public GarlicCutsceneAudioPlayer audioPlayer;

	public System.Action onCutsceneStarted;

	Animator cutsceneControlAnimator;
	GarlicStringAdapterInterface languageStaringAdapter;
	Coroutine cutsceneCoroutine;

	bool fadeFinished;
	bool printNextScript;

	void Awake()
	{
		// The animator starts paused so the timeline holds until startCutscene; CutsceneCoroutine
		// resumes it at speed 1.
		cutsceneControlAnimator = GetComponent<Animator>();
		pauseCutsceneAnimator();
		languageStaringAdapter = new StringAdapterMain();
	}

	// 레터박스 나타내기
	void showLetterbox()
	{
		letterboxBottom.showLetterbox(letterboxSpawnTime);
		letterboxTop.showLetterbox(letterboxSpawnTime);
	}

	// 레터박스 숨기기
	void hideLetterbox()
	{
		letterboxBottom.hideLetterbox(letterboxSpawnTime);
		letterboxTop.hideLetterbox(letterboxSpawnTime);
	}

	// 컷씬 시작
	public void startCutscene()
	{
		if (cutsceneCoroutine != null)
		{
			// StopAllCoroutines also ends the nested fade and script coroutines, so a restart
			// always begins from the first step.
			StopAllCoroutines();
		}
		if (onCutsceneStarted != null)
		{
			onCutsceneStarted();
		}
		cutsceneCoroutine = StartCoroutine(CutsceneCoroutine());
	}

	// 컷씬의 실행 순서를 정의, 2D 애니메이션 재생 → 컷씬 JSON 대사 출력의 순서임
	IEnumerator CutsceneCoroutine()
	{
		resumeCutsceneAnimator();
		// The wait ends only when screenFader calls onFadeFinished; if it never calls back, the
		// cutscene stays here.
		yield return StartCoroutine(waitForFadeIn());
		hideScriptPanel();

		// 레터박스를 보여주는 편출
		showLetterbox();
		// 레터박스 연출이 끝나기를 기다림
		yield return new WaitForSeconds(letterboxSpawnTime);

		showScriptPanel();
		yield return StartCoroutine(ScriptPlayCoroutine());
		// 컷씬 스크립트가 전부 출력되었다면 레터박스 사라짐, 스크립트를 비활성화하여 UI를 숨김
		hideLetterbox();
		hideScriptPanel();

		// 카메라 비선형 이동 효과음 등으로 인해 전체 사운드를 완전히 제어할 필요성 대두
		// 캐릭터 초상 이동시 효과음 및 기타 배경음악을 방해하므로 페이드아웃 시킬 필요가 있음
		audioPlayer.fadeOutAll();

		yield return StartCoroutine(waitForFadeOut());

		// onCutsceneFinished fires only after the fade-out has completed.
		if (player.ins != null && player.ins.cutscene.onCutsceneFinished != null)
		{
			player.ins.cutscene.onCutsceneFinished();
		}
	}

	IEnumerator waitForFadeIn()
	{
		// Reset before starting the fade, so a flag left over from the previous fade cannot end
		// this wait at once.
		fadeFinished = false;
		screenFader.fadeIn(2f, onFadeFinished);
		while (fadeFinished == false)
		{
			yield return null;
		}
	}

	IEnumerator waitForFadeOut()
	{
		fadeFinished = false;
		screenFader.fadeOut(2f, onFadeFinished);
		while (fadeFinished == false)
		{
			yield return null;
		}
	}

	void onFadeFinished()
	{
		fadeFinished = true;
	}

	// (내부 메소드) 스크립트 화면 비활성화
	void hideScriptPanel()
	{
		scriptPanelObject.SetActive(false);
	}

	// (내부 메소드) 스크립트 화면 활성화
	void showScriptPanel()
	{
		scriptPanelObject.SetActive(true);
	}

	// 컷씬 스크립트의 출력 순서 정의
	IEnumerator ScriptPlayCoroutine()
	{
		// 컷씬 UI 관련 초기화
		clearScriptUI();
		activateScriptUIs();

		var cuts = cutscene.cuts;

		// Cuts play in list order. Each cut's own cutIndex is not used for ordering.
		for (int cutIndex = 0; cutIndex < cuts.Count; cutIndex++)
		{
			var currentCut = cuts[cutIndex];

			if (currentCut.resume_animator)
			{
				resumeCutsceneAnimator();
			}

			//   하드코딩 : 약간의 딜레이(출력되고 있는 스크립트 지우지 않아 사용)
			yield return new WaitForSeconds(0.15f);
			currentCut.eventBeforeScript.Invoke();
			// 1줄의 스크립트를 출력함
			yield return StartCoroutine(beginCutCoroutine(currentCut));
			currentCut.eventAfterScript.Invoke();

			// Waits one frame before checking the advance condition.
			yield return null;

			// 다음 스크립트를 출력하는 조건 달성시까지 대기함
			switch(currentCut.printNextScriptCondition)
			{
			case GarlicNextScriptConditionType.AnyKeyDown:
				yield return StartCoroutine(WaitForAnyKey());
				break;
			case GarlicNextScriptConditionType.ScriptFinished:
				break;
			case GarlicNextScriptConditionType.WaitForEvent:
				yield return StartCoroutine(WaitForEvent());
				break;
			}
			// 다음 컷씬 스크립트 출력 전 딜레이, 바로 다음 스크립트로 넘어감을 방지
			yield return new WaitForSeconds(0.15f);
		}
	}

	IEnumerator beginCutCoroutine(GarlicCutscene_Cut currentCut)
	{
		// 초상이 있다면 초상을 출력함
		if (currentCut.portraitSprite == null)
		{
			cutscenePortraitUI.gameObject.SetActive(false);
		}
		else
		{
			cutscenePortraitUI.gameObject.SetActive(true);
			cutscenePortraitUI.sprite = currentCut.portraitSprite;
		}

		string cutText = languageStaringAdapter.get_language(currentCut.script_code);
		string currentText = string.Empty;

		// 글자 출력 속도(컷씬 컷 JSON 배율로 가감 가능) 지정, 1초에 몇 글자를 출력할지 의미함
		float currentLetterToPrintPerSecond = letterToPrintPerSecond * currentCut.scriptSpeed;

		// 글자 출력 속도로부터 1개의 글자를 몇 초마다 출력할지 의미하는 역수를 구해냄
		float letterPrintTime = 1f / currentLetterToPrintPerSecond;
		// 특정 글자를 출력한 뒤로 몇 초가 지났는지?
		float letterPrintTimeCount = 0f;
		// 몇 번째 글자를 출력했는지?
		int cutTextLetterIndex = 0;

		// 스크립트의 모든 글자가 출력될 때까지 반복 수행됨
		while (currentText.Equals(cutText) == false)
		{
			// 글자 출력 시간이 지났다면
			if (letterPrintTimeCount >= letterPrintTime)
			{
				// 글자 출력 시간 리셋
				letterPrintTimeCount = 0f;
				// 현재 출력할 글자를 추가하여 화면에 출력하는 문자열을 갱신
				currentText += cutText[cutTextLetterIndex];
				cutsceneTextUI.text = currentText;
				// 출력할 글자 인덱스를 증가시킴
				cutTextLetterIndex++;
			}

			// 글자 출력 시간에 도달하지 못했다면 글자 출력 시간 측정 증가
			letterPrintTimeCount += Time.deltaTime;
			yield return null;
		}
	}

	// (내부 메소드) 중간에 조작할 여지를 주는 메소드, 아무 키나 입력한 경우 통과하여 다음 스크립트를 출력함
	IEnumerator WaitForAnyKey()
	{
		while (true)
		{
			// Only the first touch beginning or a left mouse click advances. Keyboard keys are not
			// checked.
			if (Input.touchCount > 0)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Began)
				{
					break;
				}
			}

			if (Input.GetMouseButtonDown(0))
			{
				break;
			}
			yield return null;
		}
	}

	// 중요한 이벤트 실행이 끝나고 다음 대화를 출력할 것을 보장하기 위한 메소드
	public void PrintNextScript()
	{
		// The flag stays set until a WaitForEvent consumes it, so a call made before that wait
		// still advances.
		printNextScript = true;
	}

	IEnumerator WaitForEvent()
	{
		while (true)
		{
			if (printNextScript)
			{
				// Cleared so that one call advances exactly one cut.
				printNextScript = false;
				break;
			}
			yield return null;
		}
	}

	/*
	 * 코드 상으로 스크립트 UI 갱신하는 동작은 최소한으로 하는 것이 좋은데, 이유는 가독성 때문이다.
	 * 따라서 주석에 아래 메소드 명세를 기득핟나.
	 * 
	 * activateScriptUIs() : 스크립트 표시 관련 UI를 모두 활성화한다.
	 * clearScriptUI() : 스크립트 표시 관련 UI의 텍스트 이미지를 모두 지운다.
	 * inactivateScriptUIs() : 스크립트 표시 관련 UI를 모두 비활성화한다.
	 */
	public void activateScriptUIs()
	{
		cutsceneTextUI.gameObject.SetActive(true);
	}

	public void clearScriptUI()
	{
		// The portrait object keeps its active state; only its sprite is cleared.
		cutscenePortraitUI.sprite = null;
		cutsceneTextUI.text = string.Empty;
	}

	public void inactivateScriptUIs()
	{
		cutsceneTextUI.gameObject.SetActive(false);
	}

	/// <summary>
	/// Holds the timeline until a later cut with resume_animator set.
	/// </summary>
	public void pauseAndPrintNextScript()
	{
		pauseCutsceneAnimator();
		PrintNextScript();
	}

	void pauseCutsceneAnimator()
	{
		if (cutsceneControlAnimator != null)
		{
			cutsceneControlAnimator.speed = 0f;
		}
	}

	void resumeCutsceneAnimator()
	{
		if (cutsceneControlAnimator != null)
		{
			cutsceneControlAnimator.speed = 1f;
		}
	}
}
