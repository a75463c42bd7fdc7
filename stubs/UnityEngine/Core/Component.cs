// Stand-in for Unity's Component (UnityEngine): the part of a GameObject, with its lookups and shortcuts.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_rGameObject;

		/// <summary>
		/// Returns the stored GameObject without checking m_bDestroyed, while Unity throws
		/// MissingReferenceException when a destroyed component's gameObject is read.
		/// </summary>
		public GameObject gameObject { get { return m_rGameObject; } }
		public Transform transform { get { return m_rGameObject.transform; } }
		public override string name { get { return m_rGameObject.name; } set { m_rGameObject.name = value; } }
		public string tag { get { return m_rGameObject.tag; } set { m_rGameObject.tag = value; } }

		public T GetComponent<T>() { return m_rGameObject.GetComponent<T>(); }
		public Component GetComponent(Type t) { return m_rGameObject.GetComponent(t); }
		public T[] GetComponents<T>() { return m_rGameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_rGameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_rGameObject.GetComponentsInChildren<T>(); }

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}
}
