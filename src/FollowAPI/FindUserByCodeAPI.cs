namespace FollowAPI
{
	/// <summary>
	/// Looks a user up by friend code.
	/// </summary>
	public class FindUserByCodeAPI : MenuAPIBase<WebClient.API.follow.findUserResponse, WebClient.API.follow.findUserAPI>
	{
		public void Request(string friend_code)
		{
			Initialize();
			API_.Request(session_id, friend_code);
		}
	}
}
