/*
 * Animates a UI letterbox by scaling its RectTransform in y, from 0 to 1 to show and from 1 to 0
 * to hide, over spawnTime seconds. Starting either animation first stops any running one, so the
 * two never fight. The object is activated in both cases and never deactivated; hiding leaves it
 * at zero scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cutscene_letterbox_controller : MonoBehaviour {
    RectTransform rectTransform;

    Coroutine showCoroutine;
    Coroutine hideCoroutine;

    void Awake()
    {
        this.rectTransform = GetComponent<RectTransform>();
    }

    public void showLetterbox (float spawnTime)
    {
        // Stops both stored coroutines before starting a new one, so calling show during a hide
        // restarts from zero scale.
        this.stopLetterboxCoroutine();

        // Activation must come before StartCoroutine, because Unity cannot start a coroutine on an
        // inactive object.
        gameObject.SetActive(true);
        this.showCoroutine = StartCoroutine(this.showLetterboxCoroutine(spawnTime));
    }

    public void hideLetterbox (float spawnTime)
    {
        this.stopLetterboxCoroutine();

        gameObject.SetActive(true);
        this.hideCoroutine = StartCoroutine(this.hideLetterboxCoroutine(spawnTime));
    }

    IEnumerator showLetterboxCoroutine (float spawnTime)
    {
        this.rectTransform.localScale = Vector3.zero;
        
        float letterboxSpawnTimeCount = 0f;
        // When spawnTime is zero or less, the loop is skipped and the scale jumps straight to its
        // final value.
        while (letterboxSpawnTimeCount < spawnTime)
        {
            // With spawnTime 0.5, after 0.25 seconds the percentage is 0.5, so the letterbox is at
            // half height.
            float percentage = letterboxSpawnTimeCount / spawnTime;

            Vector3 letterboxScale = new Vector3 (1f,percentage,1f);

            this.rectTransform.localScale = letterboxScale;
            letterboxSpawnTimeCount += Time.deltaTime;
            yield return null;
        }
        // The loop exits before the percentage reaches 1, so the scale is snapped to the full size
        // here.
        this.rectTransform.localScale = Vector3.one;
    }
    IEnumerator hideLetterboxCoroutine (float spawnTime)
    {
        gameObject.SetActive(true);

        this.rectTransform.localScale = Vector3.one;

        float letterboxSpawnTimeCount = 0f;
        while (letterboxSpawnTimeCount < spawnTime)
        {
            float percentage = 1f - (letterboxSpawnTimeCount / spawnTime);

            Vector3 letterboxScale = new Vector3 (1f,percentage,1f);

            this.rectTransform.localScale = letterboxScale;
            letterboxSpawnTimeCount += Time.deltaTime;
            yield return null;
        }
        // The letterbox ends at zero scale and stays active.
        this.rectTransform.localScale = Vector3.zero;
    }

    void stopLetterboxCoroutine()
    {
        if (this.showCoroutine != null)
        {
            StopCoroutine(this.showCoroutine);
        }
        if (this.hideCoroutine != null)
        {
            StopCoroutine(this.hideCoroutine);
        }
    }
}
