/*
 * Each frame, recolours every live particle between from and to, bouncing back and forth as its
 * lifetime value moves through pingTime.
 */
using UnityEngine;

public class GarlicParticleSystemColorPingpong : MonoBehaviour 
{
	public Color from;
	public Color to;
	public float pingTime = 1f;

	ParticleSystem.Particle[] particles;
	ParticleSystem ps;

	void Start () 
	{
		ps = GetComponent<ParticleSystem>();
		particles = new ParticleSystem.Particle[ps.maxParticles];
	}
	
	void Update () 
	{
		int particleCount = ps.GetParticles(particles);
		for (int i = 0; i < particleCount; i++)
		{
			ParticleSystem.Particle particle = particles[i];
			// For example, with pingTime 1 and lifetime 1.5, PingPong gives 0.5, so the colour is
			// halfway between from and to.
			float normTime = Mathf.PingPong(particle.lifetime, pingTime) / pingTime;
			particle.startColor = from + ((to - from) * normTime);
			// Particle is a struct, so the changed copy must be written back before SetParticles.
			particles[i] = particle;
		}
		ps.SetParticles(particles, particleCount);
	}
}
