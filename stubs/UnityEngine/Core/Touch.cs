// Stand-in for Unity's Touch (UnityEngine): one finger on the screen, in screen pixels with y up; filled by the host.
namespace UnityEngine
{
	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}
}
