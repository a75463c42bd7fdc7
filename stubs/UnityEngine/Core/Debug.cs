// Stand-in for Unity's Debug (UnityEngine): logs go to stderr; nothing is drawn and nothing breaks.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild { get { return Player.DevelopmentBuild; } }

		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) {}
		public static void Break() {}
	}
}
