// Stand-in for Unity's LightmapData.
namespace UnityEngine
{
	public class LightmapData
	{
		public Texture2D lightmapFar;
	}
}
