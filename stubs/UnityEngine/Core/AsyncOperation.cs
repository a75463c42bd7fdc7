// Stand-in for Unity's AsyncOperation (UnityEngine): a scene load whose progress climbs over a few frames.
namespace UnityEngine
{
	public class AsyncOperation
	{
		internal string m_strScene;
		internal bool m_bAsync;
		internal int m_iFrames;

		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}
}
