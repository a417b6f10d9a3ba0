using UnityEngine;
using System.Collections.Generic;

// A cheap trail of a projectile: pooled line pieces dropped along its flight that fade out.
public class fakeParticles : MonoBehaviour {
	public static float lineEvery = 0.05f; // seconds between two pieces

	[Header("References")]
	public GameObject piecePrefab;

	[Header("Settings")]
	public float lifetime = 1.5f;
	public float size = 1f;

	List<GameObject> pieces = new List<GameObject>();
	List<float> ages = new List<float>();
	List<float> scales = new List<float>();

	void Update () {
		for (int i = 0; i < pieces.Count; i++)
		{
			if (ages [i] < lifetime)
			{
				ages [i] += Time.deltaTime;
				if (ages [i] >= lifetime)
					pieces [i].SetActive (false);
				else
					pieces [i].transform.localScale = Vector3.one * scales [i] * (1f - ages [i] / lifetime);
			}
		}
	}

	// a piece from _prevPosition to _position; _factor is the flight's progress 0..1 (thick in the middle)
	public void emit(Vector3 _position, float _factor, Vector3 _prevPosition)
	{
		int index = ages.FindIndex (a => a >= lifetime);
		if (index < 0)
		{
			pieces.Add (Instantiate (piecePrefab, _position, Quaternion.identity, transform));
			ages.Add (0f);
			scales.Add (0f);
			index = pieces.Count - 1;
		}

		GameObject piece = pieces [index];
		piece.SetActive (true);
		piece.transform.position = (_position + _prevPosition) / 2f;
		piece.transform.LookAt (_position);
		ages [index] = 0f;
		scales [index] = size * (0.3f + 0.7f * Mathf.Sin (Mathf.Clamp01 (_factor) * Mathf.PI));
		piece.transform.localScale = Vector3.one * scales [index];
	}
}
