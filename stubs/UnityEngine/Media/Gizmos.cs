// Stand-in for Unity's Gizmos: editor drawing, nothing is drawn.
namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color;

		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
