// Stand-in for Unity's Plane (UnityEngine): only the members the game's scripts call.
namespace UnityEngine
{
	public struct Plane
	{
		public Vector3 normal;
		public float distance;
		public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, inPoint); }
		public Plane(Vector3 inNormal, float d) { normal = inNormal.normalized; distance = d; }
		// enter = distance along the ray to the plane (0 if parallel); true only if the plane is ahead.
		public bool Raycast(Ray ray, out float enter)
		{
			float vd = Vector3.Dot(ray.direction, normal);
			if (Mathf.Approximately(vd, 0f)) { enter = 0f; return false; }
			enter = -(Vector3.Dot(normal, ray.origin) + distance) / vd;
			return enter > 0f;
		}
	}
}
