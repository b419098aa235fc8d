// Stand-in for Google Play Games (GooglePlayGames.PlayGamesPlatform): there are no Play services here, so no one is signed in.
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform instance_ = null;

		public static bool DebugLogEnabled { get; set; }

		PlayGamesPlatform()
		{
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			instance_ = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate()
		{
			if (instance_ == null)
			{
				instance_ = new PlayGamesPlatform();
			}
			return instance_;
		}

		public void SignOut()
		{
		}
	}
}
