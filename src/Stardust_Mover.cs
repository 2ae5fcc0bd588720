/*
 * A pooled stardust particle. Instantiate places it at the pooled position with zero scale. Each
 * frame it grows along scale_curve over reach_max_size_time and drifts down and to the right along
 * speed_curve. Once it falls below y_destroy, it shrinks over about half a second and then calls
 * the inherited Destroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Stardust_Mover : SimplePool_element<Vector3> {
	public float max_speed = 0.1f;
	public float max_size = 0.1f;

	public float reach_max_speed_time = 3;
	public float reach_max_size_time = 1;

	public AnimationCurve scale_curve;
	public AnimationCurve speed_curve;

	public float y_destroy;

	public SpriteRenderer sprite;
	public TrailRenderer trail;

	float trail_timeOrigin;

	float time;
	bool isActive = false;
	
	void Awake () {
		// The trail's starting length is saved so that set_scale can scale the trail time as a
		// fraction of it.
		trail_timeOrigin = trail.time;
	}

	public override void Instantiate()
    {
		transform.position = this.Data;
		transform.localScale = Vector3.zero;

		time = 0;
		isActive = true;
    }
	
	void Update () {
		if (!isActive) {
            return;
        }

		time += Time.deltaTime;

		// Clamped to 1: with reach_max_size_time 1, the value is 0.5 at half a second and stays 1
		// from one second on.
		float percentage = time/reach_max_size_time;
		percentage = percentage > 1 ? 1 : percentage;
		
		this.set_scale(percentage);
		this.set_speed(percentage);
		this.check_to_destroy();
	}

	void set_scale(float percentage) {
		float scale = scale_curve.Evaluate(percentage) * max_size;
		transform.localScale = new Vector3(scale,scale,scale);
		trail.time = scale_curve.Evaluate(percentage) * trail_timeOrigin;
	}

	/// <summary>
	/// speed_curve is sampled at elapsed seconds. The same amount is added to x and subtracted from
	/// y, so the particle moves diagonally at 45 degrees.
	/// </summary>
	void set_speed(float percentage) {
		// 움직이는 양
		float plus = speed_curve.Evaluate(time) * max_speed * Time.deltaTime;
		// 움직이기
		transform.position = new Vector3(transform.position.x + plus,
										 transform.position.y - plus,
										 transform.position.z);
	}

	void check_to_destroy() {
		if (transform.position.y < y_destroy) {
            // Clearing isActive stops Update, so the shrink coroutine is started only once.
            isActive = false;
            StartCoroutine(IE_Destroy());
        }
	}

	IEnumerator IE_Destroy() {
		yield return null;

		float time_Destroy = 1;
		while (time_Destroy > 0) {
			yield return null;

			// The value falls 2 per second from 1, so the shrink lasts about half a second while
			// set_scale samples the curve from 1 down toward 0.
			time_Destroy -= Time.deltaTime * 2;
			this.set_scale(time_Destroy);
        }
		
		this.Destroy();
    }
}
