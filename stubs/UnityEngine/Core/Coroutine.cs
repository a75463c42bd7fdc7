// Stand-in for Unity's Coroutine (UnityEngine): a running IEnumerator of a MonoBehaviour.
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal IEnumerator m_rIt;
		internal int m_iFrame;
	}
}
