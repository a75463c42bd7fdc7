// Stand-in for Unity's GUIStyle: the fields the game sets.
namespace UnityEngine
{
	public class GUIStyle
	{
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
	}
}
