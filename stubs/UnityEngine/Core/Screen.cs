// Stand-in for Unity's Screen (UnityEngine): the 800x1280 screen the game falls back to; sleepTimeout just kept.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; internal set; } = 800;
		public static int height { get; internal set; } = 1280;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}
}
