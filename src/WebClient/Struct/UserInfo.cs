/*
 * The profile block of the login answer, with name and friend_id kept non-null as empty strings.
 */
using System;

namespace WebClient.Struct
{
	/// <summary>
	/// The user's profile.
	/// </summary>
	[Serializable]
	public class UserInfo : ApiStructBase
	{
		public string name = string.Empty;
		public int level;
		public int exp;
		public int login_time;
		public string friend_id = string.Empty;
	}
}
