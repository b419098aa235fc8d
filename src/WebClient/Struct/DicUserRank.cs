/*
 * Holds the exp, stamina, arena and friend values for one user_rank, plus an item_list string.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class DicUserRank : ApiStructBase
	{
		public int user_rank;

		public int exp;

		public int stamina;

		public int arena;

		public int friend;

		public string item_list = string.Empty;
	}
}
