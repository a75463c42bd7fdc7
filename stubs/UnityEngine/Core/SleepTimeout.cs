// Stand-in for Unity's SleepTimeout (UnityEngine).
namespace UnityEngine
{
	public static class SleepTimeout
	{
		public const int NeverSleep = -1, SystemSetting = -2;
	}
}
