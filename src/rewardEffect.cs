using UnityEngine;

// The reward that flies from the result screen's panel to its value on the top bar, which then counts up.
public class rewardEffect : MonoBehaviour {
	[Header("References")]
	public resultScreenTr resultScreen;
	public Transform target; // the value on the top bar

	[Header("Settings")]
	public rewardTypes type = rewardTypes.experience;
	public float duration = 0.8f;

	Vector3 startPos;
	float time;
	bool running;

	public void extStartEffect()
	{
		startPos = transform.position;
		time = 0f;
		running = true;
	}

	void Update () {
		if (running)
		{
			time += Time.deltaTime;
			float t = Mathf.Clamp01 (time / duration);
			transform.position = Vector3.Lerp (startPos, target.position, t * t);

			if (t >= 1f)
			{
				running = false;
				gameObject.SetActive (false);
				resultScreen.extRefreshPlayerStats (type);
			}
		}
	}
}
