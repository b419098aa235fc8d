namespace FollowAPI
{
	/// <summary>
	/// Stops following the user of a friend code.
	/// </summary>
	public class UnfollowUserAPI : MenuAPIBase<WebClient.API.follow.releaseUserResponse, WebClient.API.follow.releaseUserAPI>
	{
		public void Request(string friend_code)
		{
			Initialize();
			API_.Request(session_id, friend_code);
		}
	}
}
