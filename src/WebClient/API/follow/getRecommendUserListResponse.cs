using System.Collections.Generic;
using FollowAPI;
using WebClient.Struct;

namespace WebClient.API.follow
{
	/// <summary>
	/// One page of the users that the server recommends.
	/// </summary>
	public class getRecommendUserListResponse : ApiStructBase
	{
		public List<FollowRecommendUserList> user_list = new List<FollowRecommendUserList>();

		/// <summary>
		/// The users as the follow screens hold them.
		/// </summary>
		public List<FollowCommonData> ToCastedList()
		{
			return user_list.ConvertAll(user => new FollowCommonData(user));
		}
	}
}
