// Stand-in for Unity's Input (UnityEngine): touches, mouse and keys as the host set them for this frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static readonly HashSet<KeyCode> s_vHeld = new HashSet<KeyCode>(), s_vDown = new HashSet<KeyCode>();
		internal static List<Touch> s_vTouches = new List<Touch>();
		internal static Vector3 s_vMouse;
		internal static bool s_bButton;

		public static bool multiTouchEnabled { get; set; } = true;
		public static int touchCount { get { return s_vTouches.Count; } }
		public static Touch GetTouch(int index) { return s_vTouches[index]; }
		public static Vector3 mousePosition { get { return s_vMouse; } }
		/// <summary>
		/// Only button 0 can read as held in this stub; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_bButton; }
		public static bool GetKey(KeyCode key) { return s_vHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_vDown.Contains(key); }

		internal static void Reset()
		{
			s_vHeld.Clear();
			s_vDown.Clear();
			s_vTouches = new List<Touch>();
			s_vMouse = Vector3.zero;
			s_bButton = false;
			multiTouchEnabled = true;
		}
	}
}
