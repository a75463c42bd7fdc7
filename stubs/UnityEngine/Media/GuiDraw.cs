// Stand-in engine's record of one GUI draw call, for the host to print (UnityEngine.StandIn).
namespace UnityEngine.StandIn
{
	public class GuiDraw
	{
		public string Texture;
		public Rect Rect;
		public Rect TexCoords;
		public float Alpha;
		public Color Color;
		public string Text;
		public int Depth;
	}
}
