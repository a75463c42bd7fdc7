// Stand-in for Unity's ParticleSystem: keeps its state; no particles.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float startLifetime = 5f;
		bool m_bPlaying;

		public bool isPlaying { get { return m_bPlaying; } }
		public void Play() { m_bPlaying = true; }
		public void Stop() { m_bPlaying = false; }
		public void Clear() { }
	}
}
