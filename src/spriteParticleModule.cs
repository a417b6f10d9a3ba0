using UnityEngine;

// A behaviour of the particles of a spriteParticleSystem (on the system's object): sets them up when emitted and changes them each frame.
public abstract class spriteParticleModule : MonoBehaviour {
	public abstract void init(spriteParticle _particle);

	// _time: 0 when emitted, 1 at the end of its lifetime
	public abstract void update(spriteParticle _particle, float _deltaTime, float _time);
}
