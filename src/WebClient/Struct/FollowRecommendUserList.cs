/*
 * Holds one user row: name, friend_code, level and last_login, the weapon and costume item id,
 * level and rarity, and a point value.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class FollowRecommendUserList : ApiStructBase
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

		public int point;
	}
}
