namespace FollowAPI
{
	/// <summary>
	/// One page of the users that the player follows; is_party asks for them as party helpers.
	/// </summary>
	public class FollowingListAPI : MenuAPIBase<WebClient.API.follow.getUserListResponse, WebClient.API.follow.getUserListAPI>
	{
		public void Request(int offset, int count, bool is_party = false)
		{
			Initialize();
			API_.Request(session_id, offset, count, is_party ? 1 : 0);
		}
	}
}
