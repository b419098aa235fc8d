/*
 * Holds one lottery condition of a chain bonus as an id, a number and an expression code.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class DicChainBonusLotteryContent : ApiStructBase
	{
		public int lottery_cond_id;

		public int lottery_cond_num;

		public int lottery_cond_expression;
	}
}
