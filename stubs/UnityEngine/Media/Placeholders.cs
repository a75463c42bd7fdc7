// Stand-in engine's blank assets for missing art (UnityEngine.StandIn).
namespace UnityEngine.StandIn
{
	public static class Placeholders
	{
		public static UnityEngine.Texture Texture(string name) { return new Texture2D(64, 64) { name = name }; }

		public static AnimationClip Clip(string name) { return new AnimationClip(name, 1f); }
	}
}
