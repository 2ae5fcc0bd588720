/*
 * Caches this object's ParticleSystem on Start and applies targetSpeed as its playback speed when
 * one is present.
 */
using UnityEngine;

public class GarlicParticleSpeedSetter : MonoBehaviour 
{
	public float targetSpeed;
	ParticleSystem ps;

	// Use this for initialization
	void Start () 
	{
		ps = GetComponent<ParticleSystem>();
		if (ps != null)
		{
			setParticlePlaybackSpeed(targetSpeed);
		}
	}

	/// <summary>
	/// Uses the cached ps, so callers must wait until after Start has run.
	/// </summary>
	public void setParticlePlaybackSpeed(float targetSpeed)
	{
		ps.playbackSpeed = targetSpeed;
	}
}
