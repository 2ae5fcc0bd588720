/*
 * Bobs a UI element vertically around its start position, up to 100 units each way, on a sine of
 * game time.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_screensaver_text_mover : MonoBehaviour
{
	RectTransform rt;
	Vector3 initial_position;

    void Start ()
    {
		rt = GetComponent<RectTransform> ();
		initial_position = rt.anchoredPosition;
	}

    void Update ()
    {
		rt.anchoredPosition = new Vector2 (initial_position.x, initial_position.y + Mathf.Sin (Time.time) * 100f);
	}
}
