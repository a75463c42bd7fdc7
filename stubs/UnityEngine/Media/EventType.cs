// Stand-in for Unity's EventType (with Unity 4's lowercase name the game uses).
namespace UnityEngine
{
	public enum EventType { Repaint, Layout, repaint = Repaint }
}
