using UnityEngine;

// A behaviour of the particles of a spriteParticleSystem (on the system's object): sets them up when emitted and changes them each frame.
public class spriteParticleModule : MonoBehaviour {
	public Vector3 velocityMin = new Vector3 (-50f, -50f, 0f); // a particle's velocity is picked between these
	public Vector3 velocityMax = new Vector3 (50f, 50f, 0f);

	public void init(spriteParticle _particle) {
		_particle.velocity = new Vector3 (Random.Range (velocityMin.x, velocityMax.x), Random.Range (velocityMin.y, velocityMax.y), Random.Range (velocityMin.z, velocityMax.z));
	}

	// _time: 0 when emitted, 1 at the end of its lifetime; fades the start colour out
	public void update(spriteParticle _particle, float _deltaTime, float _time) {
		Color c = _particle.m_System.startColor;
		c.a *= 1f - _time;
		_particle.sprite.color = c;
	}
}
