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
		public List<FollowUserList> user_list = new List<FollowUserList>();
		public int follower_count;

		/// <summary>
		/// The users as the follow screens hold them.
		/// </summary>
		public List<FollowCommonData> ToCastedList()
		{
			return user_list.ConvertAll(user => new FollowCommonData(user, true));
		}
	}
}
