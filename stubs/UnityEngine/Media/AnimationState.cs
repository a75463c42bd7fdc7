// Stand-in for Unity's AnimationState: its time is computed from game time when read.
namespace UnityEngine
{
	public class AnimationState
	{
		readonly Animation m_rAnimation;
		internal bool m_bOn;
		float m_fBase, m_fStart, m_fSpeed = 1f;

		public readonly string name;
		public readonly AnimationClip clip;
		public WrapMode wrapMode;

		public AnimationState(Animation animation, AnimationClip clip, string name)
		{
			m_rAnimation = animation;
			this.clip = clip;
			this.name = name;
			wrapMode = clip.wrapMode;
		}

		public float length { get { return clip.length; } }

		// game time at which a Once clip reaches its end
		internal float EndTime
		{
			get { return (wrapMode == WrapMode.Once || wrapMode == WrapMode.Default) && m_fSpeed > 0f ? m_fStart + (length - m_fBase) / m_fSpeed : float.PositiveInfinity; }
		}

		internal bool Playing
		{
			get
			{
				// Unity stops a finished Once clip in its frame update; this stub stops it only
				// when Playing or time is read.
				if (m_bOn && Time.time >= EndTime)
					Stop();
				return m_bOn;
			}
		}

		internal void Start(float fAt) { m_bOn = true; m_fStart = fAt; }

		internal void Stop() { m_bOn = false; m_fBase = 0f; }

		public float time
		{
			get
			{
				m_rAnimation.Settle();
				return Playing ? m_fBase + (Time.time - m_fStart) * m_fSpeed : m_fBase;
			}
			set { m_fBase = value; m_fStart = Time.time; }
		}

		public float speed
		{
			get { return m_fSpeed; }
			set { time = time; m_fSpeed = value; }
		}
	}
}
