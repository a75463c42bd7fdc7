// Stand-in for Unity's BoxCollider: an axis-aligned world box from the transform, center and size.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// Ignores enabled, unlike Unity, which gives empty bounds when disabled.
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.one;
				for (Transform t = transform; t != null; t = t.parent)
					s = new Vector3(s.x * t.localScale.x, s.y * t.localScale.y, s.z * t.localScale.z);
				Quaternion q = transform.rotation;
				Vector3 c = new Vector3(center.x * s.x, center.y * s.y, center.z * s.z);
				// box of the rotated half sizes: exact for right-angle turns
				Vector3 e = Abs(q * new Vector3(size.x * s.x, 0f, 0f)) + Abs(q * new Vector3(0f, size.y * s.y, 0f)) + Abs(q * new Vector3(0f, 0f, size.z * s.z));
				return new Bounds(transform.position + q * c, e);
			}
		}

		static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
	}
}
