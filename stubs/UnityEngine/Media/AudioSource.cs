// Stand-in for Unity's AudioSource: silent; a clip "plays" for its length in game time unless it loops.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		bool m_bOn, m_bPaused;
		float m_fStart, m_fPos;

		public bool isPlaying
		{
			get
			{
				if (m_bOn && !loop && (clip == null || m_fPos + Time.time - m_fStart >= clip.length))
					m_bOn = false;
				return m_bOn;
			}
		}

		// resumes after Pause, else starts from the beginning
		public void Play()
		{
			if (clip == null)
				return;
			if (!m_bPaused)
				m_fPos = 0f;
			m_bOn = true;
			m_bPaused = false;
			m_fStart = Time.time;
		}

		public void Stop() { m_bOn = m_bPaused = false; }

		public void Pause()
		{
			if (!isPlaying)
				return;
			m_fPos += Time.time - m_fStart;
			m_bOn = false;
			m_bPaused = true;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { }
	}
}
