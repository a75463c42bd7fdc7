// Stand-in for Unity's KeyCode (UnityEngine): the keys the game's scripts and the host use.
namespace UnityEngine
{
	public enum KeyCode { None, Return, Escape, Space, H, F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12 }
}
