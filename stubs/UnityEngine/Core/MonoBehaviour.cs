// Stand-in for Unity's MonoBehaviour (UnityEngine): a game script; the player calls its lifecycle methods by name.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_bAwoken, m_bStarted, m_bLive;
		internal readonly List<Coroutine> m_vRoutines = new List<Coroutine>();

		// runs to its first yield at once, then resumes once a frame after Update
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { m_rIt = routine, m_iFrame = Time.frameCount };
			if (Player.Step(c))
				m_vRoutines.Add(c);
			return c;
		}
	}
}
