/*
 * Sets Time.timeScale to a factor after an optional delay and back to 1 when the duration ends,
 * timed in unscaled seconds so the slowdown cannot stretch its own timers.
 */
using UnityEngine;

public class slowmo : MonoBehaviour
{
	static slowmo instance;
	float factor;
	float duration;
	float delay;

	void Update()
	{
		if (delay > 0) {
			delay -= Time.unscaledDeltaTime;

			if (delay <= 0) {
				Time.timeScale = factor;
			}
		} else if (duration > 0) {
			duration -= Time.unscaledDeltaTime;

			if (duration <= 0) {
				Time.timeScale = 1.0f;
			}
		}
	}

	void OnDestroy()
	{
		if (duration > 0) Time.timeScale = 1.0f;
	}

	public static void slow(float _factor, float _duration, float _delay)
	{
		// One component on the main camera is reused, and each call overwrites any pending timing.
		if (instance == null) instance = Camera.main.gameObject.AddComponent< slowmo >();
		instance.duration = _duration;
		instance.delay = _delay;
		instance.factor = _factor;

		if (_delay <= 0) {
			Time.timeScale = _factor;
		}
	}
}
