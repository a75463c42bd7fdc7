// Stand-in for Unity's GameObject (UnityEngine): components, tag, layer, active state, Find among scene objects.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_vComponents = new List<Component>();
		internal bool m_bActive = true, m_bTemplate, m_bKeep;
		readonly Transform m_rTransform = new Transform();

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") {}

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Attach(m_rTransform);
			Player.Objects.Add(this);
			foreach (Type t in components)
				AddComponent(t);
		}

		public Transform transform { get { return m_rTransform; } }

		public bool activeInHierarchy
		{
			get { return m_bActive && !m_bTemplate && !m_bDestroyed && (m_rTransform.m_rParent == null || m_rTransform.m_rParent.gameObject.activeInHierarchy); }
		}

		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (m_bActive == value)
				return;
			m_bActive = value;
			Player.Changed(this);
		}

		public void SetActiveRecursively(bool value)
		{
			foreach (GameObject g in Tree())
				g.m_bActive = value;
			Player.Changed(this);
		}

		internal List<GameObject> Tree()
		{
			var v = new List<GameObject> { this };
			for (int i = 0; i < v.Count; i++)
				foreach (Transform c in v[i].m_rTransform.m_vChildren)
					v.Add(c.gameObject);
			return v;
		}

		internal void Attach(Component c)
		{
			c.m_rGameObject = this;
			m_vComponents.Add(c);
			if (c is MonoBehaviour b)
				Player.Register(b);
		}

		public Component AddComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			Attach(c);
			if (c is MonoBehaviour b)
				Player.Wake(new List<MonoBehaviour> { b });
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public T GetComponent<T>()
		{
			foreach (Component c in m_vComponents)
				if (c is T t && !c.m_bDestroyed)
					return t;
			return default(T);
		}

		public Component GetComponent(Type t)
		{
			foreach (Component c in m_vComponents)
				if (t.IsInstanceOfType(c) && !c.m_bDestroyed)
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var v = new List<T>();
			foreach (Component c in m_vComponents)
				if (c is T t && !c.m_bDestroyed)
					v.Add(t);
			return v.ToArray();
		}

		/// <summary>
		/// This stub walks every child, active or not. Unity's GetComponentsInChildren&lt;T&gt;()
		/// without includeInactive skips components on inactive objects. GetComponentInChildren
		/// below inherits this difference.
		/// </summary>
		public T[] GetComponentsInChildren<T>()
		{
			var v = new List<T>();
			foreach (GameObject g in Tree())
				v.AddRange(g.GetComponents<T>());
			return v.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] v = GetComponentsInChildren<T>();
			return v.Length > 0 ? v[0] : default(T);
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		/// <summary>
		/// Only whole names match here, while Unity's Find also reads a name containing '/' as a
		/// path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject g in Player.Objects)
				if (g.name == name && g.activeInHierarchy)
					return g;
			return null;
		}
	}
}
