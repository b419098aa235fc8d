using System.Collections.Generic;
using FollowAPI;
using WebClient.Struct;

namespace WebClient.API.follow
{
	/// <summary>
	/// One page of the users that the player follows, and how many follow the player.
	/// </summary>
	public class getUserListResponse : ApiStructBase
	{
		public List<FollowCommonData> user_list = new List<FollowCommonData>();
		public int follower_count;

		/// <summary>
		/// A copy of the list, for the follow screens to keep.
		/// </summary>
		public List<FollowCommonData> ToCastedList()
		{
			return new List<FollowCommonData>(user_list);
		}
	}
}
