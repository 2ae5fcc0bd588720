/*
 * Drives the alpha of the Graphic on this object from 0 to 1 (fadeIn) or from 1 to 0 (fadeOut)
 * over the given time, then calls the supplied callback once. Starting a new fade resets the count
 * and replaces any pending callback.
 */
using UnityEngine;

// UI 이미지 하나의 페이드 처리를 위한 인터페이스를 제공함 (GarlicScreenFader의 이미지 버전)
public class GarlicUIImageFader : MonoBehaviour 
{
	UnityEngine.UI.Graphic faderUIImage;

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

	void Awake()
	{
		faderUIImage = GetComponent<UnityEngine.UI.Graphic>();
	}

	// 페이드 인 발동 (이미지가 나타남)
	public void fadeIn(float fadeTime, System.Action onFadeFinished)
	{
		setAlpha(0);

		startFade = true;
		this.fadeTime = fadeTime;
		fadeMode = FadeMode.FadeIn;
		fadeTimeCount = 0f;

		this.onFadeFinished = onFadeFinished;
	}

	// 페이드 아웃 발동 (이미지가 사라짐)
	public void fadeOut(float fadeTime, System.Action onFadeFinished)
	{
		setAlpha(1);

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
			// Progress is taken before this frame's delta is added, so the first frame shows the
			// start alpha. E.g. at 0.25 of a 1-second fade, alpha is 0.25 when fading in and 0.75
			// when fading out.
			float currentProgress = fadeTimeCount / fadeTime;
			float fadingAlpha = fadeMode == FadeMode.FadeIn ? currentProgress : 1f - currentProgress;
			setAlpha(Mathf.Clamp01(fadingAlpha));
			fadeTimeCount += Time.deltaTime;

			// 전체 페이드 시간을 초과했다면 페이드 종료
			if (fadeTimeCount >= fadeTime)
			{
				// Snaps to the exact end alpha, since the last sampled progress usually falls
				// short of 1.
				setAlpha(fadeMode == FadeMode.FadeIn ? 1 : 0);
				startFade = false;
				fadeFinished();
			}
		}
	}

	void setAlpha(float alpha)
	{
		Color color = faderUIImage.color;
		color.a = alpha;
		faderUIImage.color = color;
	}

	void fadeFinished()
	{
		if (onFadeFinished != null)
		{
			// The field is cleared before the callback runs, so a callback that starts another
			// fade keeps its own new callback instead of having it wiped.
			System.Action action = onFadeFinished;
			onFadeFinished = null;
			action();
		}
	}
}
