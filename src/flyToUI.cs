using UnityEngine;
using System;

public class flyToUI : MonoBehaviour {
	[Header("Settings")]
	public float duration = 0.8f;
	public float height = 1.5f; // bow of the flight
	public float sideways = 1f;
	public float targetDistance = 2f; // in front of the camera, where a screen target is reached

	[NonSerialized] public Vector3 screenTarget; // screen point to fly to (the basket button)
	[NonSerialized] public bool goLeft; // bow to the left (juice to the tank) or right (ball to the basket)
	[NonSerialized] public GameObject trail;
	[NonSerialized] public spriteParticleSystem doneSpriteParticles; // bursts when the ball arrives
	[NonSerialized] public fuel fuelTank; // set: fly into the tank and fill it
	[NonSerialized] public float addFuel;

	bezier path;
	Vector3 startScale;
	float time;

	void Start () {
		Vector3 end;
		if (fuelTank != null)
		{
			end = fuelTank.transform.position;
		}
		else
		{
			Ray ray = Camera.main.ScreenPointToRay (screenTarget);
			end = ray.origin + ray.direction * targetDistance;
		}

		Vector3 side = (goLeft ? Vector3.left : Vector3.right) * sideways;
		Vector3 start = transform.position;
		path = new bezier (start, end, start + Vector3.up * height + side, end + side);
		startScale = transform.localScale;
	}

	void Update () {
		time += Time.deltaTime;
		float t = Mathf.Clamp01 (time / duration);

		transform.position = path.getBezierPoint (t * t);
		transform.localScale = Vector3.Lerp (startScale, startScale * 0.3f, t);

		if (t >= 1f)
			arrive ();
	}

	void arrive()
	{
		if (doneSpriteParticles != null)
			doneSpriteParticles.emissionEnabled = true;

		if (fuelTank != null)
			fuelTank.addFuel (addFuel);

		// let the trail fade out
		if (trail != null)
		{
			trail.transform.parent = null;
			Destroy (trail, 1f);
		}

		Destroy (gameObject);
	}
}
