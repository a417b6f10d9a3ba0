using System;
using UnityEngine;

// an object on the globe at a GPS position (x latitude, y longitude); it sits at the globe's centre and turns to its place
public class GPSObject : MonoBehaviour {
	const double earthRadius = 6371;	// km

	public void setGPSCoordinates (Vector2 _gps) {
		transform.localEulerAngles = new Vector3(_gps.x, -_gps.y, 0);
	}

	/// <summary>
	/// Great-circle distance in km
	/// </summary>
	public static float distance (Vector2 _from, Vector2 _to) {
		double lat1 = rad(_from.x), lat2 = rad(_to.x);
		double dLat = lat2 - lat1, dLon = rad(_to.y - _from.y);
		double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
		return (float)(2 * earthRadius * Math.Asin(Math.Min(1, Math.Sqrt(a))));
	}

	/// <summary>
	/// Bearing in degrees (0 north, 90 east) from _from towards _to
	/// </summary>
	public static float getAngleTowardsGPS (Vector2 _from, Vector2 _to) {
		double lat1 = rad(_from.x), lat2 = rad(_to.x), dLon = rad(_to.y - _from.y);
		double y = Math.Sin(dLon) * Math.Cos(lat2);
		double x = Math.Cos(lat1) * Math.Sin(lat2) - Math.Sin(lat1) * Math.Cos(lat2) * Math.Cos(dLon);
		return (float)(Math.Atan2(y, x) * 180 / Math.PI);
	}

	static double rad (float _degrees) {
		return _degrees * Math.PI / 180;
	}
}
