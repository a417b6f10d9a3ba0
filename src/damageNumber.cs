/*
 * Floating damage label placed at a GPS position: init sets the place and text, then Update drifts
 * it upward and destroys it after duration seconds.
 */
using UnityEngine;

public class damageNumber : GPSObject {

	public TextMesh text;

	public float duration = 1.0f;

	void Update () {
		#region destroy
		text.transform.localPosition += Vector3.up * 0.1f * Time.deltaTime;

		// Adjust time.
		duration -= Time.deltaTime;

		if(duration <= 0){
			Destroy (this.gameObject);
		}

		#endregion 
	}

	public void init(Vector2 _pos, int _damage){
		setGPSCoordinates (_pos);
		text.text = "-" + _damage;
	}
}
