// Stand-in for Unity's Debug (UnityEngine): logs go to stderr; DrawLine keeps the frame's lines for the host's `screen`; nothing breaks.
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
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { Player.DebugLines.Add(new[] { start, end }); }
		public static void Break() {}
	}
}
