/*
 * Holds one arena title row of three integers, listed by DicArena.arena_title.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class DicArenaTitle : ApiStructBase
	{
		public int battle_score;

		public int acquisition_battle_medal;

		public int title_rank;
	}
}
