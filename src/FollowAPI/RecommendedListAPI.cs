namespace FollowAPI
{
	/// <summary>
	/// One page of the users that the server recommends to follow.
	/// </summary>
	public class RecommendedListAPI : MenuAPIBase<WebClient.API.follow.getRecommendUserListResponse, WebClient.API.follow.getRecommendUserListAPI>
	{
		public void Request(int offset, int count)
		{
			Initialize();
			API_.Request(session_id, offset, count);
		}
	}
}
