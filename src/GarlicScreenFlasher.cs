/*
 * Shows flashImage in a given colour for flashTime seconds and then hides it. A new Flash call
 * stops any running flash, so the image stays visible for the full new duration.
 */
using UnityEngine;
using System.Collections;

public class GarlicScreenFlasher : MonoBehaviour
{
    public UnityEngine.UI.Image flashImage;
    public Color flashColor;

    Coroutine flashRoutine;

    public void Flash(float flashTime) { Flash(flashTime, flashColor); }

    public void Flash(float flashTime, Color targetColor)
    {
        if(flashRoutine != null)
        {
            StopCoroutine(flashRoutine);
        }
        flashRoutine = StartCoroutine(flashCoroutine(flashTime, targetColor));
    }

    IEnumerator flashCoroutine(float flashTime, Color targetColor)
    {
        flashImage.gameObject.SetActive(true);
        flashImage.color = targetColor;
        yield return new WaitForSeconds(flashTime);
        flashImage.gameObject.SetActive(false);
    }
}
