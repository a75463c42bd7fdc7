// Stand-in for Unity's Transform (UnityEngine): a parent/children hierarchy of local TRS, read and set in world space too.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_vPos, m_vScale = Vector3.one;
		internal Quaternion m_qRot = Quaternion.identity;
		internal Transform m_rParent;
		internal readonly List<Transform> m_vChildren = new List<Transform>();

		internal Transform() {}

		public Vector3 localPosition { get { return m_vPos; } set { m_vPos = value; } }
		public Quaternion localRotation { get { return m_qRot; } set { m_qRot = Unit(value); } }
		public Vector3 localScale { get { return m_vScale; } set { m_vScale = value; } }

		public Vector3 position
		{
			get { return m_rParent == null ? m_vPos : m_rParent.TransformPoint(m_vPos); }
			set { m_vPos = m_rParent == null ? value : m_rParent.InverseTransformPoint(value); }
		}

		// Unity keeps rotations unit length when they are assigned
		static Quaternion Unit(Quaternion q)
		{
			float m = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return m > 0f ? new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m) : Quaternion.identity;
		}

		public Quaternion rotation
		{
			get { return m_rParent == null ? m_qRot : m_rParent.rotation * m_qRot; }
			set { m_qRot = Unit(m_rParent == null ? value : Quaternion.Inverse(m_rParent.rotation) * value); }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// The componentwise product of local scales, ignoring rotations; Unity derives lossyScale
		/// from the world matrix, so the two differ under a rotated, non-uniformly scaled parent.
		/// </summary>
		public Vector3 lossyScale { get { return m_rParent == null ? m_vScale : Mul(m_rParent.lossyScale, m_vScale); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		// keeps the world position, rotation and scale, like Unity
		public Transform parent
		{
			get { return m_rParent; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (m_rParent != null)
					m_rParent.m_vChildren.Remove(this);
				m_rParent = value;
				if (value != null)
					value.m_vChildren.Add(this);
				position = p;
				rotation = r;
				m_vScale = value == null ? s : Div(s, value.lossyScale);
			}
		}

		public int childCount { get { return m_vChildren.Count; } }
		public int GetChildCount() { return m_vChildren.Count; }
		public Transform GetChild(int index) { return m_vChildren[index]; }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.m_vChildren)
					if (c.name == part)
					{
						next = c;
						break;
					}
				if ((t = next) == null)
					return null;
			}
			return t;
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 w = m_vPos + m_qRot * Mul(m_vScale, p);
			return m_rParent == null ? w : m_rParent.TransformPoint(w);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (m_rParent != null)
				p = m_rParent.InverseTransformPoint(p);
			return Div(Quaternion.Inverse(m_qRot) * (p - m_vPos), m_vScale);
		}

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		internal bool IsUnder(Transform root)
		{
			for (Transform t = this; t != null; t = t.m_rParent)
				if (t == root)
					return true;
			return false;
		}

		/// <summary>
		/// Enumerates a snapshot of the children, so detaching children inside a foreach still
		/// visits each one, whereas Unity's index-based enumerator skips some.
		/// </summary>
		public IEnumerator GetEnumerator() { return m_vChildren.ToArray().GetEnumerator(); }

		static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
		static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z)); }
	}
}
