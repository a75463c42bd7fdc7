// Stand-in for Unity's GUIStyleState: the text colour.
namespace UnityEngine
{
	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}
}
