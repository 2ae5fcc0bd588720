/*
 * Drives a full-screen black image's alpha over time in Update, from opaque to clear for fadeIn or
 * from clear to opaque for fadeOut, and then invokes the callback passed to the call that started
 * the fade. Starting a new fade resets progress and replaces any pending callback.
 */
using UnityEngine;

// 화면 페이드 처리를 위한 인터페이스를 제공함
public class GarlicScreenFader : MonoBehaviour 
{
	public UnityEngine.UI.Image faderUIImage;

	FadeMode fadeMode;
	bool startFade;
	float fadeTime;
	float fadeTimeCount;
	System.Action onFadeFinished;

	private enum FadeMode
	{
		FadeIn,
		FadeOut
	}

	// 페이드 인 발동
	public void fadeIn(float fadeTime, System.Action onFadeFinished)
	{
		faderUIImage.color = new Color(0, 0, 0, 1);

		startFade = true;
		this.fadeTime = fadeTime;
		fadeMode = FadeMode.FadeIn;
		fadeTimeCount = 0f;

		this.onFadeFinished = onFadeFinished;
	}

	// 페이드 아웃 발동
	public void fadeOut(float fadeTime, System.Action onFadeFinished)
	{
		faderUIImage.color = new Color(0, 0, 0, 0);

		startFade = true;
		this.fadeTime = fadeTime;
		fadeMode = FadeMode.FadeOut;
		fadeTimeCount = 0f;

		this.onFadeFinished = onFadeFinished;
	}

	void Update () 
	{
		if (startFade)
		{
			// For example, with fadeTime 2 and 0.5 s elapsed, progress is 0.25, so a fade-in sets
			// alpha to 0.75.
			float currentProgress = fadeTimeCount / fadeTime;
			float fadingAlpha = fadeMode == FadeMode.FadeIn ? 1f - currentProgress : currentProgress;
			fadingAlpha = Mathf.Clamp01(fadingAlpha);

			faderUIImage.color = new Color(0, 0, 0, fadingAlpha);
			fadeTimeCount += Time.deltaTime;

			// 전체 페이드 시간을 초과했다면 페이드 종료
			if (fadeTimeCount >= fadeTime)
			{
				// This snaps alpha to its end value, because the last frame's alpha was computed
				// before the elapsed time was added.
				faderUIImage.color = new Color(0, 0, 0, fadeMode == FadeMode.FadeIn ? 0 : 1);
				startFade = false;
				fadeFinished();
			}
		}
	}

	void fadeFinished()
	{
		if (onFadeFinished != null)
		{
			// The callback field is cleared before the call, so each fade fires its callback at
			// most once.
			System.Action action = onFadeFinished;
			// void-void 지향형인 System.Action을 사용하기 때문에 불필요한 호출을 방지하기 위함
			onFadeFinished = null;
			action();
		}
	}
}
