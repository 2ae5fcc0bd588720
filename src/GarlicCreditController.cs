/*
 * Runs a credit sequence. It fades the screen in through screenFader, shows each credit image in
 * turn with its own fade, fades the screen out, then raises onCreditFinished. startCreditCutscene
 * starts or restarts it, and P does the same when the build's tester mode is on. The fade
 * coroutines poll a shared fadeFinished flag, which the screen fader's callback sets.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GarlicCreditController : MonoBehaviour {

    public GarlicScreenFader screenFader;
    public int creditSeason = 1;

    public RawImage[] creditImages;
    public Text creditText;

    public System.Action onCreditStarted;
    public System.Action onCreditFinished;

    string[] creditTextIDs;
    string creditTextIDPrefix = "credit_season_";

    Coroutine creditCoroutine;
    bool fadeFinished;

	void Awake () {
        // Awake runs once, so the season is appended once: creditSeason 1 gives
        // "credit_season_01_".
        creditTextIDPrefix += creditSeason.ToString("00") + "_";
	}

    void Update()
    {
        if(Main.ins.BuildOptions.TesterMod && Input.GetKeyDown(KeyCode.P))
        {
            startCreditCutscene();
        }
    }

    public void startCreditCutscene()
    {
        // Stopping every coroutine on this component also ends the nested fade and image
        // coroutines, so a restart never runs alongside the earlier sequence.
        if (creditCoroutine != null)
        {
            StopAllCoroutines();
        }
        if (onCreditStarted != null)
        {
            onCreditStarted();
        }
        creditCoroutine = StartCoroutine(CreditCoroutine());
    }

    IEnumerator CreditCoroutine()
    {
        yield return StartCoroutine(waitForFadeIn());
        yield return StartCoroutine(showCreditImages());
        yield return StartCoroutine(waitForFadeOut());

        if (onCreditFinished != null)
        {
            onCreditFinished();
        }
    }

    IEnumerator showCreditImages()
    {
        // Each image costs 9 + 1 = 10 seconds of waits, with its fade-in overlapping the 9-second
        // hold; five images take about 50 seconds.
        for(int i=0; i<creditImages.Length;++i)
        {
            hideAllImages();
            RawImage creditImage = creditImages[i];
            creditImage.gameObject.SetActive(true);
            GarlicUIImageFader fader = creditImage.GetComponent<GarlicUIImageFader>();
            fader.fadeIn(1, null);
            // The label is the image index padded to two digits, so the third image shows "02".
            creditText.text = i.ToString("00");
            yield return new WaitForSeconds(9);
            fader.fadeOut(1, onCreditImageFadeOutFinished);
            yield return new WaitForSeconds(1);
        }
    }
    /// <summary>
    /// Runs when an image's fade-out ends and deactivates any image still active; hideAllImages at
    /// the next loop start hides them as well.
    /// </summary>
    void onCreditImageFadeOutFinished()
    {
        foreach(RawImage creditImage in creditImages)
        {
            if (creditImage.gameObject.activeSelf)
            {
                creditImage.gameObject.SetActive(false);
            }
        }
    }
    void hideAllImages()
    {
        foreach(RawImage creditImage in creditImages)
        {
            creditImage.gameObject.SetActive(false);
        }
    }

    IEnumerator waitForFadeIn()
    {
        fadeFinished = false;
        // The loop below ends only when the fader calls onFadeFinished; if that callback never
        // comes, the sequence waits here.
        screenFader.fadeIn(2, onFadeFinished);
        while (!fadeFinished)
        {
            yield return null;
        }
    }
    IEnumerator waitForFadeOut()
    {
        // The flag is reset before each fade, so the completion left over from the fade-in cannot
        // end this wait early.
        fadeFinished = false;
        screenFader.fadeOut(2, onFadeFinished);
        while (!fadeFinished)
        {
            yield return null;
        }
    }
    void onFadeFinished()
    {
        fadeFinished = true;
    }
}
