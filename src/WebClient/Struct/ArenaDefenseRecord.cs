/*
 * JsonUtility fills each public field from the answer key of the same name; user_name starts
 * empty, not null.
 */
using System;

namespace WebClient.Struct
{
	/// <summary>
	/// One defence record: who attacked and how it ended.
	/// </summary>
	[Serializable]
	public class ArenaDefenseRecord : ApiStructBase
	{
		/// <summary>
		/// A long, so ids beyond the int range fit.
		/// </summary>
		public long defense_record_id;
		public int user_id;
		public string user_name = string.Empty;
		public int user_lv;
		public int battle_score;
		public int battle_medal;
		public int battle_title;
		public int defense_result;
		public int revenge_flag;
		public int costume_id;
		public int costume_lv;
		public int costume_rarity;
		public int weapon_id;
		public int weapon_lv;
		public int weapon_rarity;
	}
}
