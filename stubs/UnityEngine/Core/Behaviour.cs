// Stand-in for Unity's Behaviour (UnityEngine): a component that can be enabled or disabled.
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_bEnabled = true;

		public bool enabled
		{
			get { return m_bEnabled; }
			set
			{
				if (m_bEnabled == value)
					return;
				m_bEnabled = value;
				if (this is MonoBehaviour b)
					Player.Refresh(b);
			}
		}
	}
}
