using System;

namespace WebClient.Struct
{
	/// <summary>
	/// Scores of both sides after an arena battle.
	/// </summary>
	[Serializable]
	public class ArenaArenaResult : ApiStructBase
	{
		public int player_battle_score;
		public int enemy_battle_score;
	}
}
