// Stand-in for Unity's Renderer: enabled, materials (instanced on first use), visibility to enabled cameras. Nothing is drawn.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] m_vShared = new Material[0], m_vInstances;
		int m_iOwner;

		public Material[] sharedMaterials { get { return m_vShared; } set { m_vShared = value; m_vInstances = null; } }

		public Material[] materials
		{
			get
			{
				// an Instantiate clone copies the field: it makes its own instances
				if (m_vInstances == null || m_iOwner != GetInstanceID())
				{
					if (m_vShared.Length == 0)
						m_vShared = new Material[] { new Material { name = "Default-Material" } };
					m_vInstances = Array.ConvertAll(m_vShared, m => new Material(m) { name = m.name + " (Instance)" });
					m_iOwner = GetInstanceID();
				}
				return m_vInstances;
			}
			set { m_vInstances = value; m_iOwner = GetInstanceID(); }
		}

		public Material material { get { return materials[0]; } set { materials = new Material[] { value }; } }

		public bool isVisible
		{
			get
			{
				if (!enabled || !gameObject.activeInHierarchy)
					return false;
				foreach (Camera c in Camera.Enabled())
				{
					Vector3 v = c.WorldToViewportPoint(transform.position);
					if (v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f && v.z >= c.nearClipPlane && v.z <= c.farClipPlane)
						return true;
				}
				return false;
			}
		}
	}
}
