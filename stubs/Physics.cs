// Stand-in for the engine's cameras and physics (UnityEngine Camera, Collider, BoxCollider,
// Physics, RaycastHit): perspective rays from the screen and box colliders, no simulation.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

		// The camera-space point of a screen point at depth z.
		Vector3 ViewPoint(Vector3 p, float z)
		{
			float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * z, aspect = (float)Screen.width / Screen.height;
			return new Vector3((2 * p.x / Screen.width - 1) * h * aspect, (2 * p.y / Screen.height - 1) * h, z);
		}

		public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, transform.rotation * ViewPoint(position, 1));
		public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation * ViewPoint(position, position.z);
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		// The box's corners in world space.
		Vector3[] Corners()
		{
			Vector3 h = size / 2;
			return (from x in new[] { -1, 1 } from y in new[] { -1, 1 } from z in new[] { -1, 1 }
				select transform.position + transform.rotation * Vector3.Scale(transform.lossyScale, center + new Vector3(h.x * x, h.y * y, h.z * z))).ToArray();
		}

		internal bool Overlaps(BoxCollider other)
		{
			Vector3[] a = Corners(), b = other.Corners();
			bool Axis(Func<Vector3, float> f) => a.Max(f) >= b.Min(f) && b.Max(f) >= a.Min(f);
			return Axis(v => v.x) && Axis(v => v.y) && Axis(v => v.z);
		}

		// Distance along the ray to the box, or -1 when the ray misses it.
		internal float Intersect(Ray ray)
		{
			Quaternion inv = Quaternion.Inverse(transform.rotation);
			Vector3 s = transform.lossyScale;
			Vector3 Local(Vector3 v) { Vector3 r = inv * v; return new Vector3(r.x / s.x, r.y / s.y, r.z / s.z); }
			Vector3 o = Local(ray.origin - transform.position) - center, d = Local(ray.direction), h = size / 2;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { h.x, h.y, h.z };
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(ds[i]) < 1e-9f) {
					if (Math.Abs(os[i]) > hs[i]) return -1;
					continue;
				}
				float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			if (near > far || far < 0) return -1;
			// A ray that starts inside the box hits it here at distance 0, whereas Unity's
			// raycasts do not report a collider the ray starts inside.
			return Math.Max(near, 0);
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point;
		public Transform transform => collider ? collider.transform : null;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			float best = maxDistance;
			// Only box colliders can be hit here, unlike Unity, whose raycasts test every collider
			// type.
			foreach (var c in Engine.Scene().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider>()))
			{
				float d = c.enabled ? c.Intersect(ray) : -1;
				if (d >= 0 && d <= best) {
					best = d;
					hitInfo = new RaycastHit { collider = c, distance = d, point = ray.origin + ray.direction * d };
				}
			}
			return hitInfo.collider;
		}
	}
}
