using System.Collections.Generic;
using FollowAPI;
using WebClient.Struct;

namespace WebClient.API.follow
{
	/// <summary>
	/// The users found by a friend code.
	/// </summary>
	public class findUserResponse : ApiStructBase
	{
		public List<FollowUserList> user_list = new List<FollowUserList>();

		/// <summary>
		/// The users as the follow screens hold them.
		/// </summary>
		public List<FollowCommonData> ToCastedList()
		{
			return user_list.ConvertAll(user => new FollowCommonData(user, false));
		}
	}
}
