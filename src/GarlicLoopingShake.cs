/*
 * Jitters the object's local position randomly around its starting point every frame.
 * AttatchScript reuses an existing shaker, so an object never gets a second one. DetatchScript
 * removes it, and OnDestroy then puts the object back where it started.
 */
using UnityEngine;

// 떼어낼 때까지 계속 흔들림 (떼어내면 원래 자리로 돌아감)
public class GarlicLoopingShake : MonoBehaviour {
	public float shakeAmount = 0.1f;
	private Vector3 originalPos;
	void Awake () {
		// Captured once in Awake, so any move made while the shaker is attached is overwritten
		// each frame and lost on removal.
		this.originalPos = this.transform.localPosition;
	}
	void Update () {
		this.transform.localPosition = this.originalPos + Random.insideUnitSphere * this.shakeAmount;
	}
	void OnDestroy () {
		this.transform.localPosition = this.originalPos;
	}

	public static GarlicLoopingShake AttatchScript(GameObject target) {
		GarlicLoopingShake shaker = target.GetComponent<GarlicLoopingShake>();
		if (shaker == null) {
			shaker = target.AddComponent<GarlicLoopingShake>();
		}
		return shaker;
	}
	public static void DetatchScript(GameObject target) {
		GarlicLoopingShake shaker = target.GetComponent<GarlicLoopingShake>();
		if (shaker != null) {
			// Disabled first so Update stops jittering before the deferred Destroy takes effect at
			// the end of the frame.
			shaker.enabled = false;
			Destroy(shaker);
		}
	}
}
