// Stand-in for Unity's LightmapSettings: the list of lightmaps is kept.
namespace UnityEngine
{
	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps = new LightmapData[0];
	}
}
