using System;

namespace WebClient.Struct
{
	/// <summary>
	/// One opponent of the score band matching.
	/// </summary>
	[Serializable]
	public class ArenaMatchUser : ApiStructBase
	{
		public int user_id;
		public string user_name = string.Empty;
		public int battle_score;
		public int battle_ranking;
		public int costume_id;
		public int equipment_id;
		public int win_flag;
	}
}
