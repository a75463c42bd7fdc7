// Stand-in for Unity's AudioListener: the global volume is kept; nothing is heard.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}
}
