using UnityEngine;

// Flies a UI icon from where it is to the middle of the reward screen, then tells the screen.
public class flyFromUItoUI : MonoBehaviour {
	[Header("Settings")]
	public float duration = 0.6f;

	rewardScreen screen;
	Vector3 startPos;
	float time;
	bool moving;

	public void startMovement(rewardScreen _screen)
	{
		screen = _screen;
		startPos = transform.position;
		time = 0f;
		moving = true;
	}

	void Update () {
		if (moving)
		{
			time += Time.deltaTime;
			float t = Mathf.Clamp01 (time / duration);
			transform.position = Vector3.Lerp (startPos, screen.transform.position, t * t * (3f - 2f * t));

			if (t >= 1f)
			{
				moving = false;
				screen.extMovementFinished ();
			}
		}
	}
}
