// Stand-in for the Unity engine (Camera, Ray, RaycastHit, Collider, Physics): a perspective camera turns screen points into rays; Physics.Raycast hits the boxes of the active Collider components (their world bounds); no physics simulation, nothing is drawn.
namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 _origin, Vector3 _direction) { origin = _origin; direction = _direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	// a box collider: center and size in the object's local space
	public class Collider : Behaviour
	{
		public Vector3 center, size = Vector3.one;

		public Bounds bounds
		{
			get
			{
				Vector3 min = Vector3.one * float.MaxValue, max = -min;
				for (int i = 0; i < 8; ++i)
				{
					Vector3 corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
					Vector3 p = transform.TransformPoint(center + Vector3.Scale(corner, size));
					min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
					max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
				}
				return new Bounds((min + max) / 2, max - min);
			}
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray _ray, out RaycastHit _hit, float _maxDistance)
		{
			_hit = new RaycastHit { distance = float.MaxValue };
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled) continue;
				float d = enter(_ray, c.bounds);
				if (d >= 0 && d <= _maxDistance && d < _hit.distance) _hit = new RaycastHit { collider = c, distance = d };
			}
			return _hit.collider != null;
		}

		// slab test: the distance where the ray enters the box, -1 if it misses
		static float enter(Ray _r, Bounds _b)
		{
			float tMin = 0, tMax = float.MaxValue;
			float[] o = { _r.origin.x, _r.origin.y, _r.origin.z }, d = { _r.direction.x, _r.direction.y, _r.direction.z };
			float[] lo = { _b.min.x, _b.min.y, _b.min.z }, hi = { _b.max.x, _b.max.y, _b.max.z };
			for (int i = 0; i < 3; ++i)
			{
				if (Mathf.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return -1;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
				tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
				if (tMin > tMax) return -1;
			}
			return tMin;
		}
	}

	// perspective, looking along its transform's forward; Camera.main is the first enabled camera on an active object
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get
			{
				foreach (Camera c in Object.FindObjectsOfType<Camera>()) if (c.enabled) return c;
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 _position)
		{
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 local = new Vector3((2 * _position.x / Screen.width - 1) * h * aspect, (2 * _position.y / Screen.height - 1) * h, 1);
			return new Ray(transform.position, transform.TransformDirection(local));
		}
	}
}
