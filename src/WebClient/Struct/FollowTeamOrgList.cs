/*
 * Holds one user row with name, friend_code, level, last_login and the weapon and costume id,
 * level and rarity. It ends in user_get_type where the other follow lists carry point.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class FollowTeamOrgList : ApiStructBase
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

		public int user_get_type;
	}
}
