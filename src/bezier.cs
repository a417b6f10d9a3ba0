/*
 * Holds a cubic Bezier curve defined by four points, evaluates a point for a parameter t, and
 * estimates its arc length.
 */
using UnityEngine;

[System.Serializable]
public class bezier {

	public Vector3 start;
	public Vector3 end;
	public Vector3 startTangent;
	public Vector3 endTangent;
	/// <summary>
	/// Not serialized, so it holds a value only after calculateLength runs.
	/// </summary>
	[System.NonSerialized]
	public float length;

	public bezier(Vector3 _start, Vector3 _end, Vector3 _startTangent, Vector3 _endTangent){
		start = _start;
		end = _end;
		startTangent = _startTangent;
		endTangent = _endTangent;
	}

	public void calculateLength () {
		Vector3 previous = start;
		length = 0f;
		
		// Sums 20 straight chords at t = 0.05, 0.10 … 1.0, so the result slightly undershoots the
		// true curve length.
		int steps = 20;
		for (int i = 1; i <= steps; i++) {
			Vector3 p = getBezierPoint (i / (float)steps);
			length += (previous - p).magnitude;
			previous = p;
		}
	}

	public Vector3 getBezierPoint(float _t){
		// Bernstein form: t = 0 returns start, t = 1 returns end; the tangent fields are absolute
		// control points, not direction offsets.
		float OneMinusT = 1f - _t;
		float OneMinusTSquared = OneMinusT * OneMinusT;
		float OneMinusTCubed = OneMinusTSquared * OneMinusT;
		float TSquared = _t * _t;
		float TCubed = TSquared * _t;

		Vector3 p = OneMinusTCubed* start;
		p += 3f*OneMinusTSquared*_t*startTangent;
		p += 3f*OneMinusT*TSquared*endTangent;
		p += TCubed*end;

		return p;
	}

	/// <summary>
	/// Same formula as the instance method, on points passed in.
	/// </summary>
	public static Vector3 getBezierPoint(float _t, Vector3 _start, Vector3 _end, Vector3 _startTangent, Vector3 _endTangent){
		float OneMinusT = 1f - _t;
		float OneMinusTSquared = OneMinusT * OneMinusT;
		float OneMinusTCubed = OneMinusTSquared * OneMinusT;
		float TSquared = _t * _t;
		float TCubed = TSquared * _t;

		Vector3 p = OneMinusTCubed*_start;
		p += 3f*OneMinusTSquared*_t*_startTangent;
		p += 3f*OneMinusT*TSquared*_endTangent;
		p += TCubed*_end;

		return p;
	}
}
