/*
 * Fades a CanvasGroup from transparent up to a target alpha over 0.3 seconds, then removes itself.
 * Attatch_Script adds the component and calls init at once, so canvas and target are set before
 * Start zeroes the alpha on the first frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class LazyLoadAlphaAnimation : MonoBehaviour 
{
	float animate_time = 0.3f;
	float animate_time_count;
	float target_y;
	float target_alpha;
	CanvasGroup canvas;

	void Start ()
    {
		canvas.alpha = 0;
	}

	void OnDisable()
	{
		Destroy (this);
	}

    void Update()
    {
        // Progress is read before the timer advances, so the first Update shows alpha 0; at 0.15s,
        // time is 0.5 and a target of 1 gives 0.5.
        float time = animate_time_count / animate_time;
        float alpha = Mathf.Lerp(0f, target_alpha, time);

        canvas.alpha = alpha;

        if (time >= 1)
        {
            canvas.alpha = target_alpha;
            DestroyImmediate(this);
        }

        animate_time_count += Time.deltaTime;
	}

	void init(CanvasGroup canvas, float target_alpha)
	{
		this.target_alpha = target_alpha;
		this.canvas = canvas;
	}

	public static void Attatch_Script(CanvasGroup canvas, float target_alpha)
	{
		canvas.gameObject.AddComponent <LazyLoadAlphaAnimation>().init (canvas, target_alpha);
	}
}
