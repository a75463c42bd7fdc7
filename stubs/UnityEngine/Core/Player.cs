// Stand-in for the Unity engine player (UnityEngine.StandIn): scene objects, lifecycle calls, the frame loop and scene loads, driven by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
	public static class Player
	{
		public static Func<string, bool> SceneBuilder;
		public static bool DevelopmentBuild;
		public static string ResourcesPath, PrefsPath;
		public static string RequestedScene { get; private set; }
		public static string CurrentScene { get; private set; }
		public static int SceneLoads { get; private set; }
		public static bool QuitRequested { get; private set; }
		public static readonly List<Vector3[]> DebugLines = new List<Vector3[]>();	// this frame's Debug.DrawLine lines

		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> s_vDestroyQueue = new List<Object>();
		static readonly List<AsyncOperation> s_vLoads = new List<AsyncOperation>();
		static readonly Dictionary<(Type, string, int), MethodInfo> s_dictMethods = new Dictionary<(Type, string, int), MethodInfo>();
		static List<MonoBehaviour> s_vBuilding;
		static bool s_bInFrame;

		public static IEnumerable<GameObject> SceneObjects { get { return Objects.FindAll(g => !g.m_bTemplate); } }

		public static void MakeTemplate(GameObject go)
		{
			foreach (GameObject g in go.Tree())
				g.m_bTemplate = true;
			Changed(go);
		}

		public static void SetTouches(IList<Touch> touches) { Input.s_vTouches = new List<Touch>(touches ?? new Touch[0]); }

		public static void PressKey(KeyCode key)
		{
			Input.s_vHeld.Add(key);
			Input.s_vDown.Add(key);
		}

		public static void ReleaseKey(KeyCode key) { Input.s_vHeld.Remove(key); }

		public static void Reset()
		{
			foreach (GameObject g in Objects)
			{
				foreach (Component c in g.m_vComponents)
					c.m_bDestroyed = true;
				g.m_bDestroyed = true;
			}
			Objects.Clear();
			Behaviours.Clear();
			s_vDestroyQueue.Clear();
			s_vLoads.Clear();
			s_vBuilding = null;
			s_bInFrame = false;
			Random.Reseed();
			Resources.s_dictLoaded.Clear();
			PlayerPrefs.Unload();
			Time.Reset();
			Input.Reset();
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			RequestedScene = CurrentScene = null;
			SceneLoads = 0;
			QuitRequested = false;
		}

		// one frame: 1/50 s of real time, time × timeScale of game time
		public static void Frame()
		{
			Time.frameCount++;
			s_bInFrame = true;
			DebugLines.Clear();
			// Each frame adds a fixed 0.02 s of real time here, whereas Unity measures the time
			// the frame really took.
			Time.s_dReal += 0.02;
			Time.s_dDelta = 0.02 * Time.timeScale;
			Time.s_dTime += Time.s_dDelta;
			StartPending();
			while (Time.s_dFixed + 0.02 <= Time.s_dTime + 1e-6)
			{
				Time.s_dFixed += 0.02;
				Time.s_bInFixed = true;
				CallAll("FixedUpdate");
				Time.s_bInFixed = false;
			}
			StartPending();
			CallAll("Update");
			// Each live coroutine moves one step per frame, whatever it yielded. In Unity, a
			// yielded WaitForSeconds holds the coroutine for that much game time, and a yielded
			// coroutine holds it until that one ends.
			foreach (MonoBehaviour b in Behaviours.ToArray())
				foreach (Coroutine c in b.m_vRoutines.ToArray())
					if (!b.m_bDestroyed && c.m_iFrame != Time.frameCount && b.m_vRoutines.Contains(c) && !Step(c))
						b.m_vRoutines.Remove(c);
			FlushDestroyed();
			CallAll("LateUpdate");
			GuiRecorder.BeginFrame();
			Event.current = new Event(EventType.repaint);
			CallAll("OnGUI");
			foreach (AsyncOperation op in s_vLoads.ToArray())
			{
				// Loads finish on a fixed schedule here. An async load reports 0.2, 0.4, 0.6, 0.8
				// and 0.9 over five frames and loads on the sixth, while Unity's progress follows
				// the real loading work. A LoadLevel request loads at the end of the frame that
				// asked for it.
				if (op.m_bAsync && ++op.m_iFrames < 6)
				{
					op.progress = Math.Min(0.9f, 0.2f * op.m_iFrames);
					continue;
				}
				s_vLoads.Remove(op);
				LoadScene(op.m_strScene);
				op.progress = 1f;
				op.isDone = true;
			}
			Input.s_vDown.Clear();
			s_bInFrame = false;
			if (QuitRequested)
				TearDown();
		}

		// what quitting does, at the end of the frame that asked for it: every object is destroyed, then PlayerPrefs written
		internal static void Quit()
		{
			QuitRequested = true;
			if (!s_bInFrame)
				TearDown();
		}

		static void TearDown()
		{
			FlushDestroyed();
			foreach (GameObject g in Objects.ToArray())
				if (!g.m_bDestroyed && g.transform.m_rParent == null)
					Kill(g);
			PlayerPrefs.Save();
		}

		public static void SendToAll(string method, object arg)
		{
			foreach (MonoBehaviour b in Behaviours.ToArray())
				if (b.m_bAwoken && Live(b))
					Send(b, method, arg);
		}

		internal static AsyncOperation Request(string scene, bool async)
		{
			RequestedScene = scene;
			var op = new AsyncOperation { m_strScene = scene, m_bAsync = async };
			s_vLoads.Add(op);
			return op;
		}

		// what Application.LoadLevel does at the end of the frame
		public static void LoadScene(string name)
		{
			FlushDestroyed();
			RequestedScene = name;
			// The open scene's objects are destroyed before the builder says whether it knows the
			// scene. So an unknown name still clears the scene, while Unity only logs the error
			// and keeps the old one.
			foreach (GameObject g in Objects.ToArray())
				if (!g.m_bDestroyed && !g.m_bTemplate && !g.m_bKeep && g.transform.m_rParent == null)
					Kill(g);
			SceneLoads++;
			var built = s_vBuilding = new List<MonoBehaviour>();
			bool ok;
			try { ok = SceneBuilder != null && SceneBuilder(name); }
			finally { s_vBuilding = null; }
			if (ok)
				CurrentScene = name;
			else
				Console.Error.WriteLine("Error: scene '" + name + "' couldn't be loaded: the scene builder doesn't know it");
			Wake(built);
			foreach (MonoBehaviour b in Behaviours.ToArray())
				Refresh(b);
		}

		internal static void Register(MonoBehaviour b)
		{
			Behaviours.Add(b);
			if (s_vBuilding != null)
				s_vBuilding.Add(b);
		}

		// Awake for the active ones not awoken yet, then OnEnable/OnDisable where the state changed
		internal static void Wake(List<MonoBehaviour> list)
		{
			if (s_vBuilding != null)
				return;
			foreach (MonoBehaviour b in list)
				if (!b.m_bAwoken && !b.m_bDestroyed && b.gameObject.activeInHierarchy)
				{
					b.m_bAwoken = true;
					Send(b, "Awake");
				}
			foreach (MonoBehaviour b in list)
				Refresh(b);
		}

		internal static void Refresh(MonoBehaviour b)
		{
			if (s_vBuilding != null)
				return;
			if (!b.m_bDestroyed && !b.gameObject.activeInHierarchy)
				b.m_vRoutines.Clear();
			bool want = b.m_bAwoken && Live(b);
			if (want != b.m_bLive)
			{
				b.m_bLive = want;
				Send(b, want ? "OnEnable" : "OnDisable");
			}
		}

		internal static void Changed(GameObject root)
		{
			Wake(Behaviours.FindAll(b => b.transform.IsUnder(root.transform)));
		}

		static bool Live(MonoBehaviour b) { return !b.m_bDestroyed && b.m_bEnabled && b.gameObject.activeInHierarchy; }

		static void StartPending()
		{
			foreach (MonoBehaviour b in Behaviours.ToArray())
				if (!b.m_bStarted && b.m_bAwoken && Live(b))
				{
					b.m_bStarted = true;
					Send(b, "Start");
				}
			FlushDestroyed();
		}

		// a pass calls the behaviours enabled when it began: one enabled during the pass waits for the next frame
		static void CallAll(string method)
		{
			foreach (MonoBehaviour b in Behaviours.FindAll(x => x.m_bStarted && Live(x)))
				if (Live(b))
					Send(b, method);
			FlushDestroyed();
		}

		// calls a lifecycle method by name like Unity: public or not, declared anywhere down from MonoBehaviour
		static void Send(MonoBehaviour b, string method, params object[] args)
		{
			var key = (b.GetType(), method, args.Length);
			MethodInfo m;
			if (!s_dictMethods.TryGetValue(key, out m))
			{
				for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == method && mi.GetParameters().Length == args.Length)
							m = mi;
				s_dictMethods[key] = m;
			}
			if (m == null)
				return;
			try
			{
				if (m.Invoke(b, args) is IEnumerator routine)
					b.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine(e.InnerException);
			}
		}

		internal static bool Step(Coroutine c)
		{
			c.m_iFrame = Time.frameCount;
			try { return c.m_rIt.MoveNext(); }
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
				return false;
			}
		}

		static void FlushDestroyed()
		{
			while (s_vDestroyQueue.Count > 0)
			{
				Object o = s_vDestroyQueue[0];
				s_vDestroyQueue.RemoveAt(0);
				if (o)
					Kill(o);
			}
		}

		internal static void Kill(Object o)
		{
			var gos = new List<GameObject>();
			var comps = new List<Component>();
			if (o is GameObject g)
			{
				gos = g.Tree();
				foreach (GameObject x in gos)
					comps.AddRange(x.m_vComponents);
			}
			else if (o is Component c && !(o is Transform))
				comps.Add(c);
			var bs = comps.FindAll(c => c is MonoBehaviour).ConvertAll(c => (MonoBehaviour)c);
			foreach (MonoBehaviour b in bs)
				if (b.m_bLive)
				{
					b.m_bLive = false;
					Send(b, "OnDisable");
				}
			foreach (MonoBehaviour b in bs)
				if (b.m_bAwoken)
					Send(b, "OnDestroy");
			foreach (Component c in comps)
			{
				c.m_bDestroyed = true;
				c.gameObject.m_vComponents.Remove(c);
				c.OnStandInDestroy();
			}
			foreach (MonoBehaviour b in bs)
				b.m_vRoutines.Clear();
			Behaviours.RemoveAll(b => b.m_bDestroyed);
			foreach (GameObject x in gos)
			{
				x.m_bDestroyed = true;
				x.OnStandInDestroy();
			}
			if (gos.Count > 0)
			{
				Objects.RemoveAll(x => x.m_bDestroyed);
				Transform t = gos[0].transform;
				if (t.m_rParent != null)
					t.m_rParent.m_vChildren.Remove(t);
			}
			else if (comps.Count == 0 && !(o is Transform))
			{
				o.m_bDestroyed = true;
				o.OnStandInDestroy();
			}
		}
	}
}
