// Stand-in for Unity's Font: a named asset only.
namespace UnityEngine
{
	public class Font : Object { }
}
