// Stand-in for Unity's RaycastHit: what a Physics ray hit.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}
}
