/*
 * Each frame moves the object along a random upward-biased direction and spins it on a random
 * axis. It deactivates the object once flyTime seconds have passed since Start.
 */
using UnityEngine;

// 폭발에 날아가는 문어 : 붙는 순간부터 위쪽 임의 방향으로 회전하며 날아가다 사라짐
public class GarlicOctoFlyAway : MonoBehaviour {
	public float flySpeed = 8f;
	public float rotateSpeed = 720f;
	public float flyTime = 3f;
	private Vector3 flyDirection;
	private Vector3 rotateAxis;
	private float startTime;
	void Start () {
		// Adding Vector3.up before normalizing keeps the y component from ever being negative.
		this.flyDirection = (Random.insideUnitSphere + Vector3.up).normalized;
		this.rotateAxis = Random.onUnitSphere;
		this.startTime = Time.time;
	}
	void Update () {
		this.transform.position += this.flyDirection * this.flySpeed * Time.deltaTime;
		this.transform.Rotate(this.rotateAxis, this.rotateSpeed * Time.deltaTime);
		if (Time.time - this.startTime >= this.flyTime) {
			this.gameObject.SetActive(false);
		}
	}
}
