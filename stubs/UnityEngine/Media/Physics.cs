// Stand-in for Unity's Physics: rays against the enabled BoxColliders of active scene objects.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5)
		{
			hitInfo = new RaycastHit();
			bool bFound = false;
			foreach (RaycastHit h in Hits(origin, direction, maxDistance, layerMask))
			{
				if (!bFound || h.distance < hitInfo.distance)
					hitInfo = h;
				bFound = true;
			}
			return bFound;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = -5)
		{
			return Hits(origin, direction, maxDistance, layerMask).ToArray();
		}

		static List<RaycastHit> Hits(Vector3 o, Vector3 dir, float maxDistance, int layerMask)
		{
			List<RaycastHit> vHits = new List<RaycastHit>();
			Vector3 d = dir.normalized;
			foreach (GameObject go in Player.SceneObjects)
			{
				if (!go.activeInHierarchy || ((1 << go.layer) & layerMask) == 0)
					continue;
				// Only BoxColliders are tested here; Unity's Physics also hits sphere, capsule,
				// mesh and other colliders.
				foreach (BoxCollider c in go.GetComponents<BoxCollider>())
				{
					if (!c.enabled)
						continue;
					Bounds b = c.bounds;
					Vector3 min = b.min, max = b.max;
					float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
					// a ray starting inside a box does not hit it
					if (Slab(o.x, d.x, min.x, max.x, ref tNear, ref tFar) && Slab(o.y, d.y, min.y, max.y, ref tNear, ref tFar)
						&& Slab(o.z, d.z, min.z, max.z, ref tNear, ref tFar) && tNear >= 0f && tNear <= tFar && tNear <= maxDistance)
						vHits.Add(new RaycastHit { point = o + d * tNear, distance = tNear, collider = c });
				}
			}
			return vHits;
		}

		static bool Slab(float o, float d, float min, float max, ref float tNear, ref float tFar)
		{
			if (d == 0f)
				return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			tNear = Mathf.Max(tNear, Mathf.Min(t1, t2));
			tFar = Mathf.Min(tFar, Mathf.Max(t1, t2));
			return true;
		}
	}
}
