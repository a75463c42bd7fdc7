// Stand-in for Unity's RenderSettings: values kept, nothing rendered.
namespace UnityEngine
{
	public static class RenderSettings
	{
		public static Color ambientLight;
	}
}
