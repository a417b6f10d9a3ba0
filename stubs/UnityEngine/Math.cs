// Stand-in for the Unity engine (UnityEngine math: vectors, quaternions, matrices, colors, rects, bounds, Mathf, Random): real math, as Unity computes it (left-handed, Euler angles applied Z, X, Y).
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float _x, float _y) { x = _x; y = _y; }

		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public float sqrMagnitude { get { return x * x + y * y; } }

		public static Vector2 operator -(Vector2 _a, Vector2 _b) { return new Vector2(_a.x - _b.x, _a.y - _b.y); }
		public static bool operator ==(Vector2 _a, Vector2 _b) { return (_a - _b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector2 _a, Vector2 _b) { return !(_a == _b); }
		public static implicit operator Vector2(Vector3 _v) { return new Vector2(_v.x, _v.y); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float _x, float _y, float _z) { x = _x; y = _y; z = _z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static float Dot(Vector3 _a, Vector3 _b) { return _a.x * _b.x + _a.y * _b.y + _a.z * _b.z; }
		public static Vector3 Cross(Vector3 _a, Vector3 _b) { return new Vector3(_a.y * _b.z - _a.z * _b.y, _a.z * _b.x - _a.x * _b.z, _a.x * _b.y - _a.y * _b.x); }
		public static float Distance(Vector3 _a, Vector3 _b) { return (_a - _b).magnitude; }
		public static Vector3 Scale(Vector3 _a, Vector3 _b) { return new Vector3(_a.x * _b.x, _a.y * _b.y, _a.z * _b.z); }
		public static Vector3 Lerp(Vector3 _a, Vector3 _b, float _t) { _t = Mathf.Clamp01(_t); return _a + (_b - _a) * _t; }

		// spherical: direction and length are interpolated apart, as Unity does
		public static Vector3 Slerp(Vector3 _a, Vector3 _b, float _t)
		{
			_t = Mathf.Clamp01(_t);
			float la = _a.magnitude, lb = _b.magnitude;
			if (la < 1e-6f || lb < 1e-6f) return Lerp(_a, _b, _t);
			Vector3 na = _a / la, nb = _b / lb;
			float dot = Mathf.Clamp(Dot(na, nb), -1, 1), omega = (float)Math.Acos(dot);
			Vector3 dir;
			if (omega < 1e-4f) dir = Lerp(na, nb, _t).normalized;
			else
			{
				Vector3 axis = Cross(na, nb);
				if (axis.sqrMagnitude < 1e-10f) axis = Cross(na, Math.Abs(na.x) < 0.9f ? right : up);
				dir = Quaternion.AngleAxis(omega * _t * Mathf.Rad2Deg, axis) * na;
			}
			return dir * (la + (lb - la) * _t);
		}

		public static Vector3 operator +(Vector3 _a, Vector3 _b) { return new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z); }
		public static Vector3 operator -(Vector3 _a, Vector3 _b) { return new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z); }
		public static Vector3 operator -(Vector3 _a) { return new Vector3(-_a.x, -_a.y, -_a.z); }
		public static Vector3 operator *(Vector3 _a, float _d) { return new Vector3(_a.x * _d, _a.y * _d, _a.z * _d); }
		public static Vector3 operator *(float _d, Vector3 _a) { return new Vector3(_a.x * _d, _a.y * _d, _a.z * _d); }
		public static Vector3 operator /(Vector3 _a, float _d) { return new Vector3(_a.x / _d, _a.y / _d, _a.z / _d); }
		public static bool operator ==(Vector3 _a, Vector3 _b) { return (_a - _b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 _a, Vector3 _b) { return !(_a == _b); }
		public override bool Equals(object _other) { return _other is Vector3 v && x == v.x && y == v.y && z == v.z; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	/// <summary>
	/// An empty struct in this stub, whereas Unity's Vector4 has x, y, z and w fields with
	/// arithmetic and conversions.
	/// </summary>
	public struct Vector4
	{
		}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float _x, float _y, float _z, float _w) { x = _x; y = _y; z = _z; w = _w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion AngleAxis(float _angle, Vector3 _axis)
		{
			Vector3 n = _axis.normalized;
			double h = _angle * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin(h);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
		}

		// Unity's order: around z, then x, then y
		public static Quaternion Euler(float _x, float _y, float _z) { return AngleAxis(_y, Vector3.up) * AngleAxis(_x, Vector3.right) * AngleAxis(_z, Vector3.forward); }
		public static Quaternion Euler(Vector3 _euler) { return Euler(_euler.x, _euler.y, _euler.z); }

		public Vector3 eulerAngles
		{
			get
			{
				// rotation matrix entries of R = Ry * Rx * Rz
				float m12 = 2 * (y * z - w * x), m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y);
				float m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z), m00 = 1 - 2 * (y * y + z * z), m20 = 2 * (x * z - w * y);
				float sx = Mathf.Clamp(-m12, -1, 1);
				double ex = Math.Asin(sx), ey, ez;
				if (Math.Abs(sx) < 0.99999f) { ey = Math.Atan2(m02, m22); ez = Math.Atan2(m10, m11); }
				else { ey = Math.Atan2(-m20, m00); ez = 0; }
				return new Vector3(wrap(ex), wrap(ey), wrap(ez));
			}
		}

		static float wrap(double _rad)
		{
			float d = (float)(_rad * Mathf.Rad2Deg) % 360;
			return d < 0 ? d + 360 : d;
		}

		public static Quaternion Inverse(Quaternion _q) { return new Quaternion(-_q.x, -_q.y, -_q.z, _q.w); }
		public static float Dot(Quaternion _a, Quaternion _b) { return _a.x * _b.x + _a.y * _b.y + _a.z * _b.z + _a.w * _b.w; }

		/// <summary>
		/// Private here, while Unity exposes Quaternion.normalized as a public property.
		/// </summary>
		Quaternion normalized
		{
			get
			{
				float m = (float)Math.Sqrt(Dot(this, this));
				return m < 1e-6f ? identity : new Quaternion(x / m, y / m, z / m, w / m);
			}
		}

		public static Quaternion LookRotation(Vector3 _forward, Vector3 _up)
		{
			Vector3 f = _forward.normalized;
			// A zero forward vector silently gives identity in this stub, while Unity also logs
			// that the look rotation viewing vector is zero.
			if (f.sqrMagnitude < 1e-10f) return identity;
			Vector3 r = Vector3.Cross(_up, f);
			if (r.sqrMagnitude < 1e-10f) r = Vector3.Cross(Math.Abs(f.y) < 0.9f ? Vector3.up : Vector3.forward, f);
			r = r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			// matrix with columns r, u, f to quaternion
			float m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
			float trace = m00 + m11 + m22;
			Quaternion q;
			if (trace > 0)
			{
				float s = (float)Math.Sqrt(trace + 1) * 2;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			else if (m00 > m11 && m00 > m22)
			{
				float s = (float)Math.Sqrt(1 + m00 - m11 - m22) * 2;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			else if (m11 > m22)
			{
				float s = (float)Math.Sqrt(1 + m11 - m00 - m22) * 2;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			else
			{
				float s = (float)Math.Sqrt(1 + m22 - m00 - m11) * 2;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return q.normalized;
		}

		public static Quaternion Lerp(Quaternion _a, Quaternion _b, float _t)
		{
			_t = Mathf.Clamp01(_t);
			float sign = Dot(_a, _b) < 0 ? -1 : 1;
			return new Quaternion(_a.x + (_b.x * sign - _a.x) * _t, _a.y + (_b.y * sign - _a.y) * _t, _a.z + (_b.z * sign - _a.z) * _t, _a.w + (_b.w * sign - _a.w) * _t).normalized;
		}

		public static Quaternion operator *(Quaternion _a, Quaternion _b)
		{
			return new Quaternion(
				_a.w * _b.x + _a.x * _b.w + _a.y * _b.z - _a.z * _b.y,
				_a.w * _b.y + _a.y * _b.w + _a.z * _b.x - _a.x * _b.z,
				_a.w * _b.z + _a.z * _b.w + _a.x * _b.y - _a.y * _b.x,
				_a.w * _b.w - _a.x * _b.x - _a.y * _b.y - _a.z * _b.z);
		}

		public static Vector3 operator *(Quaternion _q, Vector3 _v)
		{
			Vector3 u = new Vector3(_q.x, _q.y, _q.z);
			Vector3 t = 2 * Vector3.Cross(u, _v);
			return _v + _q.w * t + Vector3.Cross(u, t);
		}

		/// <summary>
		/// No == operator is defined for Quaternion here; Unity's == treats two rotations as equal
		/// when their dot product is above a value just under 1, while its Equals compares exactly,
		/// as this one does.
		/// </summary>
		public override bool Equals(object _other) { return _other is Quaternion q && x == q.x && y == q.y && z == q.z && w == q.w; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}

	/// <summary>
	/// An empty struct in this stub, whereas Unity's Matrix4x4 holds sixteen floats with
	/// multiplication, inverse and TRS helpers.
	/// </summary>
	public struct Matrix4x4
	{
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float _r, float _g, float _b, float _a) { r = _r; g = _g; b = _b; a = _a; }
		public Color(float _r, float _g, float _b) { r = _r; g = _g; b = _b; a = 1; }

		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color yellow { get { return new Color(1, 0.92156863f, 0.015686275f, 1); } }

		/// <summary>
		/// Compares all four channels exactly, while Unity's Color equality goes through Vector4
		/// and counts colors within a tiny distance as equal.
		/// </summary>
		public static bool operator ==(Color _a, Color _b) { return _a.r == _b.r && _a.g == _b.g && _a.b == _b.b && _a.a == _b.a; }
		public static bool operator !=(Color _a, Color _b) { return !(_a == _b); }
		public override bool Equals(object _other) { return _other is Color c && this == c; }
		public override int GetHashCode() { return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1); }
		public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float _x, float _y, float _width, float _height) { x = _x; y = _y; width = _width; height = _height; }
	}

	public struct Bounds
	{
		public Vector3 center, extents;

		public Bounds(Vector3 _center, Vector3 _size) { center = _center; extents = _size * 0.5f; }

		public Vector3 size { get { return extents * 2; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Sin(float _f) { return (float)Math.Sin(_f); }
		public static float Cos(float _f) { return (float)Math.Cos(_f); }
		public static float Tan(float _f) { return (float)Math.Tan(_f); }
		public static float Atan(float _f) { return (float)Math.Atan(_f); }
		public static float Pow(float _f, float _p) { return (float)Math.Pow(_f, _p); }
		public static float Abs(float _f) { return Math.Abs(_f); }
		public static float Min(float _a, float _b) { return _a < _b ? _a : _b; }
		public static float Max(float _a, float _b) { return _a > _b ? _a : _b; }
		public static int Max(int _a, int _b) { return _a > _b ? _a : _b; }
		public static int RoundToInt(float _f) { return (int)Math.Round(_f, MidpointRounding.ToEven); }
		public static int FloorToInt(float _f) { return (int)Math.Floor(_f); }
		public static int CeilToInt(float _f) { return (int)Math.Ceiling(_f); }
		public static float Clamp(float _value, float _min, float _max) { return _value < _min ? _min : _value > _max ? _max : _value; }
		public static float Clamp01(float _value) { return Clamp(_value, 0, 1); }
		public static float Lerp(float _a, float _b, float _t) { return _a + (_b - _a) * Clamp01(_t); }
	}

	public static class Random
	{
		static System.Random rng = new System.Random();

		/// <summary>
		/// The value comes from System.Random.NextDouble, which stays below 1, while Unity
		/// documents Random.value as including 1.0; the float Range below scales the same kind of
		/// draw.
		/// </summary>
		public static float value { get { return (float)rng.NextDouble(); } }
		// min inclusive, max exclusive for int; both inclusive for float
		public static int Range(int _min, int _max) { return _max <= _min ? _min : rng.Next(_min, _max); }
		public static float Range(float _min, float _max) { return _min + (float)rng.NextDouble() * (_max - _min); }
	}
}
