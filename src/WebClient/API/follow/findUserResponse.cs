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
