/*
 * Plays the ending credits. startCreditCutscene raises onCreditStarted, sets the ending animator's
 * play trigger and waits a fixed 58 seconds. It then hides the credit text, raises
 * onCreditFinished and advances the cutscene script.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class cutscene_event_03 : MonoBehaviour {

    public GarlicCutsceneController cutsceneController;
    public GarlicCutsceneAudioPlayer cutsceneAudioPlayer;

    public int creditSeason = 1;

    public Image[] creditImages;
    public Text creditText;

    public float creditImagePlayTime = 10;
    public float creditImageFadeTime = 1;

    public Animator endingAnimator;

    public System.Action onCreditStarted;
    public System.Action onCreditFinished;

    string[] creditTextIDs;
    string creditTextIDPrefix = "credit_season_";

    Coroutine creditCoroutine;

    void Awake()
    {
        // Appends the two-digit season: creditSeason 1 gives "credit_season_01_".
        creditTextIDPrefix += creditSeason.ToString("00") + "_";
    }

    public void startCreditCutscene()
    {
        if (onCreditStarted != null)
        {
            onCreditStarted();
        }
        // No earlier run is stopped first, so two calls would each advance the script once their
        // own 58 seconds end.
        creditCoroutine = StartCoroutine(CreditCoroutine());
    }

    IEnumerator CreditCoroutine()
    {
        yield return StartCoroutine(showCreditImages());

        creditText.gameObject.SetActive(false);

        if (onCreditFinished != null)
        {
            onCreditFinished();
        }
        // The script advances only after the wait, the text hide and the finished event.
        cutsceneController.PrintNextScript();
    }

    IEnumerator showCreditImages()
    {
        endingAnimator.SetTrigger("play");
        // The 58 seconds are a fixed number, not read from the animation, so a clip of a different
        // length needs this value changed too.
        yield return new WaitForSeconds(58);
    }
    void onCreditImageFadeOutFinished()
    {
        foreach (Image creditImage in creditImages)
        {
            if (creditImage.gameObject.activeSelf)
            {
                creditImage.gameObject.SetActive(false);
            }
        }
    }
    void hideAllImages()
    {
        foreach (Image creditImage in creditImages)
        {
            creditImage.gameObject.SetActive(false);
        }
    }

}
