namespace FollowAPI
{
	/// <summary>
	/// Follows the user of a friend code.
	/// </summary>
	public class FollowUserAPI : MenuAPIBase<WebClient.API.follow.addUserResponse, WebClient.API.follow.addUserAPI>
	{
		public void Request(string friend_code)
		{
			Initialize();
			API_.Request(session_id, friend_code);
		}
	}
}
