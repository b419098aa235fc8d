using System;

namespace FollowAPI
{
	/// <summary>
	/// One user of the follow lists, as the following, recommended and found lists give it.
	/// </summary>
	[Serializable]
	public class FollowCommonData : WebClient.Struct.ApiStructBase
	{
		public string friend_code = string.Empty;
	}
}
