// Stand-in for Game Center (Unity's Social): nobody signs in, scores are not sent.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
		}

		public static readonly ILocalUser localUser = new LocalUser();

		public static void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(false); }

		public static void ShowLeaderboardUI() { }
	}
}
