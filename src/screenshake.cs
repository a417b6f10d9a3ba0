/*
 * Shakes a camera by offsetting its local position randomly within plus or minus strength on each
 * axis every frame until duration runs out, then restores the rest position.
 */
using UnityEngine;

public class screenshake : MonoBehaviour
{
	private float strength;
	private float duration;
	private Vector3 startPos;

	private void Update()
	{
		if (duration > 0)
		{
			duration -= Time.deltaTime;
			if (duration > 0)
			{
				transform.localPosition = startPos + new Vector3(Random.Range(-strength, strength), Random.Range(-strength, strength), Random.Range(-strength, strength));
			}
			else
			{
				transform.localPosition = startPos;
			}
		}
	}

	public static void doScreenshake(float _strength, float _duration)
	{
		doScreenshake(Camera.main, _strength, _duration);
	}

	public static void doScreenshake(Camera _camera, float _strength, float _duration)
	{
		screenshake screen = _camera.GetComponent<screenshake>();
		if (screen == null)
		{
			screen = _camera.gameObject.AddComponent<screenshake>();
		}
		// The rest position is captured only when no shake is running, so overlapping calls keep
		// the original; a new call replaces strength and duration rather than adding to them.
		if (screen.duration <= 0)
			screen.startPos = _camera.transform.localPosition;
		screen.strength = _strength;
		screen.duration = _duration;
	}
}
