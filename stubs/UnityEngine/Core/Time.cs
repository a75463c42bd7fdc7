// Stand-in for Unity's Time (UnityEngine): deterministic clocks advanced by the player, 1/50 s of real time a frame.
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_dTime, s_dFixed, s_dReal, s_dDelta;
		internal static bool s_bInFixed;

		public static float time { get { return (float)(s_bInFixed ? s_dFixed : s_dTime); } }
		public static float deltaTime { get { return s_bInFixed ? fixedDeltaTime : (float)s_dDelta; } }
		public static float fixedTime { get { return (float)s_dFixed; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float realtimeSinceStartup { get { return (float)s_dReal; } }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			s_dTime = s_dFixed = s_dReal = s_dDelta = 0;
			s_bInFixed = false;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
