/*
 * Bobs the object up and down around its Start position by up to floatAmount, one sine cycle every
 * floatCycleTime seconds.
 */
using UnityEngine;

public class GarlicSlowFloat : MonoBehaviour {
	public float floatAmount = 0.2f;
	public float floatCycleTime = 5f;
	private Vector3 originalPos;
	private float startTime;
	void Start () {
		this.originalPos = this.transform.position;
		this.startTime = Time.time;
	}
	void Update () {
		float PI2 = 2 * Mathf.PI;
		float PI2overCycleTime = PI2 / this.floatCycleTime;
		float float_amount = Mathf.Sin((Time.time - this.startTime) * PI2overCycleTime) * this.floatAmount;
		Vector3 floatPos = this.originalPos;
		floatPos.y += float_amount;
		// x is pinned to the start position, while z keeps the transform's current value, so other
		// code may still move it in z.
		this.transform.position = new Vector3(floatPos.x,floatPos.y,this.transform.position.z);
	}
}
