// Stand-in for the Unity engine: UnityEngine.Social and UnityEngine.SocialPlatforms, sign-in to a game service; here no one is ever signed in.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static partial class Social
	{
		static readonly LocalUser local_user_ = new LocalUser();

		public static ILocalUser localUser { get { return local_user_; } }

		public static void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(false); }
		public static void ShowLeaderboardUI() { }

		class LocalUser : ILocalUser
		{
			public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}
}
