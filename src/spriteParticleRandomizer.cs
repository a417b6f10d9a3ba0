/*
 * Flickers sprite particle systems by re-rolling each one's emission every randomInterval seconds
 * after a start delay. Switching isOn off disables them all, and switching it on restarts the
 * delay.
 */
using UnityEngine;

public class spriteParticleRandomizer : MonoBehaviour
{
	public spriteParticleSystem[] systems;
	public float randomInterval = 0.25f;
	public float randomOn = 0.2f;
	[SerializeField] bool on = true;
	public float startDelay = 0.5f;

	float lastInterval = 0;
	float currentDelay;

	public bool isOn
	{
		set {
			if (on != value) {
				on = value;

				if (!on) {
					for (int i = 0; i < systems.Length; i++) {
						systems[i].emissionEnabled = false;
					}
				} else currentDelay = startDelay;
			}
		}

		get { return on; }
	}

	void Start()
	{
		if (on) currentDelay = startDelay;
	}
	
	void Update()
	{
		if (currentDelay > 0) {
			currentDelay -= Time.deltaTime;
		} else if (on && Time.time >= lastInterval + randomInterval) {
			lastInterval = Time.time;

			for (int i = 0; i < systems.Length; i++) {
				// Each system emits with probability randomOn, so 0.2 gives about one roll in
				// five.
				systems[i].emissionEnabled = Random.value < randomOn;
			}
		}
	}
}
