// Stand-in for Unity's Object (UnityEngine): name, instance id, destroy-as-null, Instantiate as a deep clone of a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Object
	{
		static int s_iLastId;
		readonly int m_iId = ++s_iLastId;
		internal bool m_bDestroyed;

		public virtual string name { get; set; }

		public int GetInstanceID() { return m_iId; }

		protected internal virtual void OnStandInDestroy() {}

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool Dead(Object o) { return ReferenceEquals(o, null) || o.m_bDestroyed; }

		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }

		public static void Destroy(Object o) { if (o) Player.s_vDestroyQueue.Add(o); }

		/// <summary>
		/// Unity honours this only for root GameObjects, or components on them, and warns
		/// otherwise; this stub sets m_bKeep on any GameObject, child or not.
		/// </summary>
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (go) go.m_bKeep = true;
		}

		// Like Unity's serialisation round trip: new components (constructor values), then the fields Unity
		// would serialise copied, references into the cloned hierarchy pointed at the clones.
		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject ?? (original as Component)?.gameObject;
			// A null original, or an Object that is neither a GameObject nor a Component, gives
			// null here, while Unity throws ArgumentException for null and clones other Objects
			// such as ScriptableObjects.
			if (!go)
				return null;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<Component[]>();
			GameObject clone = CloneTree(go, null, map, pairs);
			clone.name = go.name + "(Clone)";
			var woken = new List<MonoBehaviour>();
			foreach (Component[] p in pairs)
			{
				CopyFields(p[0], p[1], map);
				if (p[1] is MonoBehaviour b)
					woken.Add(b);
			}
			Player.Wake(woken);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject g, Transform parent, Dictionary<object, object> map, List<Component[]> pairs)
		{
			var n = new GameObject(g.name) { tag = g.tag, layer = g.layer };
			n.m_bActive = g.m_bActive;
			Transform t = g.transform, nt = n.transform;
			map[g] = n;
			map[t] = nt;
			nt.m_vPos = t.m_vPos;
			nt.m_qRot = t.m_qRot;
			nt.m_vScale = t.m_vScale;
			nt.m_rParent = parent;
			if (parent != null)
				parent.m_vChildren.Add(nt);
			foreach (Component c in g.m_vComponents)
			{
				if (c == t)
					continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				n.Attach(nc);
				map[c] = nc;
				pairs.Add(new Component[] { c, nc });
			}
			foreach (Transform child in t.m_vChildren)
				CloneTree(child.gameObject, nt, map, pairs);
			return n;
		}

		/// <summary>
		/// Unlike Unity, private script fields marked SerializeField and fields of custom
		/// serialisable classes or structs are not copied, so the clone keeps their constructor
		/// values.
		/// </summary>
		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			Assembly engine = typeof(Object).Assembly;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (t.Assembly == engine || (f.IsPublic && !f.IsInitOnly && Serialised(f.FieldType)))
						f.SetValue(to, Copy(f.GetValue(from), map));
			if (from is Behaviour b)
				((Behaviour)to).m_bEnabled = b.m_bEnabled;
		}

		static bool Serialised(Type t)
		{
			if (t.IsArray)
				return t.GetArrayRank() == 1 && Serialised(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Serialised(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == typeof(Object).Assembly;
		}

		static object Copy(object v, Dictionary<object, object> map)
		{
			if (v is Object o)
				return map.TryGetValue(o, out object n) ? n : o;
			if (v is Array a && a.Rank == 1)
			{
				a = (Array)a.Clone();
				for (int i = 0; i < a.Length && !a.GetType().GetElementType().IsValueType; i++)
					a.SetValue(Copy(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				var c = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l)
					c.Add(Copy(e, map));
				return c;
			}
			return v;
		}
	}
}
