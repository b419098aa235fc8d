using System;
using WebClient.Struct;

namespace FollowAPI
{
	/// <summary>
	/// One user of the follow lists, whichever list the server gave it in; is_follow tells whether the player
	/// follows the user (the following list's users are followed, the others not until the player follows them).
	/// </summary>
	[Serializable]
	public class FollowCommonData
	{
		public string name = string.Empty;
		public string friend_code = string.Empty;
		public int level;
		public int last_login;
		public int weapon_item_id;
		public int weapon_level;
		public int weapon_rarity;
		public int costume_item_id;
		public int costume_level;
		public int costume_rarity;
		public bool is_follow;

		public FollowCommonData()
		{
		}

		public FollowCommonData(FollowUserList user, bool is_follow)
			: this(user.name, user.friend_code, user.level, user.last_login, user.weapon_item_id, user.weapon_level, user.weapon_rarity,
				user.costume_item_id, user.costume_level, user.costume_rarity, is_follow)
		{
		}

		public FollowCommonData(FollowRecommendUserList user)
			: this(user.name, user.friend_code, user.level, user.last_login, user.weapon_item_id, user.weapon_level, user.weapon_rarity,
				user.costume_item_id, user.costume_level, user.costume_rarity, false)
		{
		}

		FollowCommonData(string name, string friend_code, int level, int last_login, int weapon_item_id, int weapon_level,
			int weapon_rarity, int costume_item_id, int costume_level, int costume_rarity, bool is_follow)
		{
			this.name = name;
			this.friend_code = friend_code;
			this.level = level;
			this.last_login = last_login;
			this.weapon_item_id = weapon_item_id;
			this.weapon_level = weapon_level;
			this.weapon_rarity = weapon_rarity;
			this.costume_item_id = costume_item_id;
			this.costume_level = costume_level;
			this.costume_rarity = costume_rarity;
			this.is_follow = is_follow;
		}
	}
}
