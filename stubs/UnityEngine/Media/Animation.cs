// Stand-in for Unity's legacy Animation: named clip states advancing with game time; a missing clip is a 1 s placeholder.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		AnimationClip m_rClip;
		List<AnimationState> m_vStates = new List<AnimationState>();
		List<string> m_vQueue = new List<string>();
		int m_iOwner;

		public AnimationClip clip
		{
			get { return m_rClip; }
			set
			{
				m_rClip = value;
				if (value != null && (Find(value.name) == null || Find(value.name).clip != value))
					AddClip(value, value.name);
			}
		}

		List<AnimationState> States
		{
			get
			{
				// an Instantiate clone copies the fields: it makes its own states
				if (m_iOwner != GetInstanceID())
				{
					List<AnimationState> v = new List<AnimationState>();
					foreach (AnimationState s in m_vStates)
						v.Add(new AnimationState(this, s.clip, s.name) { wrapMode = s.wrapMode });
					m_vStates = v;
					m_vQueue = new List<string>();
					m_iOwner = GetInstanceID();
				}
				return m_vStates;
			}
		}

		AnimationState Find(string name)
		{
			foreach (AnimationState s in States)
				if (s.name == name)
					return s;
			return null;
		}

		AnimationState Get(string name)
		{
			// A missing name adds a 1 s placeholder clip here, so the indexer and GetClip never
			// give null, unlike Unity, which returns null for an unknown state.
			if (Find(name) == null)
				AddClip(Placeholders.Clip(name), name);
			return Find(name);
		}

		public AnimationState this[string name] { get { return Get(name); } }

		public AnimationClip GetClip(string name) { return Get(name).clip; }

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			States.Add(new AnimationState(this, clip, newName));
		}

		public void RemoveClip(string name) { States.RemoveAll(s => s.name == name); }

		public bool isPlaying
		{
			get
			{
				Settle();
				foreach (AnimationState s in States)
					if (s.Playing)
						return true;
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			Settle();
			AnimationState s = Find(name);
			return s != null && s.Playing;
		}

		public bool Play() { return m_rClip != null && Play(m_rClip.name); }

		// stops the others; a state already playing goes on without rewinding
		public bool Play(string animation)
		{
			AnimationState s = Get(animation);
			m_vQueue.Clear();
			foreach (AnimationState o in States)
				if (o != s)
					o.Stop();
			if (!s.Playing)
				s.Start(Time.time);
			return true;
		}

		/// <summary>
		/// The fade length is ignored here and the switch is instant, unlike Unity, which blends
		/// the states over fadeLength seconds.
		/// </summary>
		public void CrossFade(string animation, float fadeLength = 0.3f) { Play(animation); }

		// plays when all the others have ended
		public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f)
		{
			m_vQueue.Add(animation);
			Settle();
			return Get(animation);
		}

		public void Stop()
		{
			m_vQueue.Clear();
			foreach (AnimationState s in States)
				s.Stop();
		}

		public void Stop(string name)
		{
			AnimationState s = Find(name);
			if (s != null)
				s.Stop();
		}

		// starts queued states at the game time the playing ones ended
		internal void Settle()
		{
			while (m_vQueue.Count > 0)
			{
				float fEnd = float.NegativeInfinity;
				foreach (AnimationState s in States)
					if (s.m_bOn)
						fEnd = Mathf.Max(fEnd, s.EndTime);
				if (fEnd > Time.time)
					return;
				string strNext = m_vQueue[0];
				m_vQueue.RemoveAt(0);
				foreach (AnimationState s in States)
					s.Stop();
				Get(strNext).Start(fEnd == float.NegativeInfinity ? Time.time : fEnd);
			}
		}
	}
}
