// Stand-in for Unity's Application (UnityEngine): scene loads queued for the end of the frame, and Quit.
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class Application
	{
		public static void LoadLevel(string name) { Player.Request(name, false); }
		public static AsyncOperation LoadLevelAsync(string name) { return Player.Request(name, true); }
		public static void CaptureScreenshot(string filename) {}

		// Unity destroys the scene and writes PlayerPrefs on quit
		public static void Quit() { Player.Quit(); }
	}
}
