/*
 * Pulses the renderer's emission color as a sine wave between baseColor times emissiveMin and
 * baseColor times emissiveMax. One full cycle takes emissiveCycleTime seconds, counted from Start.
 */
using UnityEngine;

public class GarlicSlowEmissive : MonoBehaviour {
	public Color baseColor;
	public float emissiveMin = 0.7f;
	public float emissiveMax = 1f;
	public float emissiveCycleTime = 1f;
	private Renderer myRenderer;
	private float startTime;
	void Start () {
		this.myRenderer = GetComponent<Renderer>();
		this.startTime = Time.time;
	}
	void Update () {
		Material material = this.myRenderer.material;
		Color color = this.baseColor * this.getCurrentEmissiveValue();
		material.SetColor("_EmissionColor", color);
	}
	private float getCurrentEmissiveValue() {
		float diff = this.emissiveMax - this.emissiveMin;
		float PI2 = 2 * Mathf.PI;
		float PI2overCycleTime = PI2 / this.emissiveCycleTime;	//when Time.time == emissiveCycleTime, we want (time * PI2overCycleTime) to equal PI2
		float halfdiff = (diff / 2);
		// With min 0.7 and max 1, halfdiff is 0.15, so a sine of -1 to 1 maps to 0.7 to 1.0; at a
		// quarter cycle the sine is 1, giving 0.7 + 0.15 + 0.15 = 1.0.
		return this.emissiveMin + (Mathf.Sin((Time.time - this.startTime) * PI2overCycleTime) * halfdiff) + halfdiff;
	}
}
