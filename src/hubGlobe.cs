using UnityEngine;

// the hub's globe: turns to a GPS position (x latitude, y longitude) and highlights its country
public class hubGlobe : MonoBehaviour {
	public static hubGlobe instance;

	[Header("Zoom (camera z)")]
	public float minZoom = -12;
	public float maxZoom = -4;

	[Header("Turning")]
	public float turnSpeed = 3;

	[Header("References")]
	public Transform turnX;	// turns around x (latitude), parent of turnY
	public Transform turnY;	// turns around y (longitude), holds the globe
	public Renderer globe;

	Quaternion targetX = Quaternion.identity;
	Quaternion targetY = Quaternion.identity;
	bool turning;

	void Awake () {
		instance = this;
	}

	void Update () {
		if (turning) {
			float t = Mathf.Clamp01(Time.deltaTime * turnSpeed);
			turnX.localRotation = Quaternion.Lerp(turnX.localRotation, targetX, t);
			turnY.localRotation = Quaternion.Lerp(turnY.localRotation, targetY, t);
		}
	}

	/// <summary>
	/// Turns the globe until the GPS position faces the camera (a point sits at Euler(lat, -lon, 0) * back)
	/// </summary>
	public void gotoGPS (Vector2 _gps, Color _highlight) {
		targetX = Quaternion.Euler(-_gps.x, 0, 0);
		targetY = Quaternion.Euler(0, _gps.y, 0);
		turning = true;
		globe.material.SetColor("_HighlightColor", _highlight);
	}
}
