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
		public List<FollowCommonData> user_list = new List<FollowCommonData>();

		/// <summary>
		/// A copy of the list, for the follow screens to keep.
		/// </summary>
		public List<FollowCommonData> ToCastedList()
		{
			return new List<FollowCommonData>(user_list);
		}
	}
}
