namespace FollowAPI
{
	/// <summary>
	/// The main costume, weapon and character of the user of a friend code.
	/// </summary>
	public class FriendMainMemoriaAPI : MenuAPIBase<WebClient.API.follow.getFriendMainResponse, WebClient.API.follow.getFriendMainAPI>
	{
		public void Request(string friend_code)
		{
			Initialize();
			API_.Request(session_id, friend_code);
		}
	}
}
