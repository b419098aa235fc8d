/*
 * Holds one weighted chain bonus entry with its lottery_weight and lottery_limit, plus the
 * DicChainBonusLotteryContent conditions in bonus_content.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class DicChainBonusData : ApiStructBase
	{
		public int chain_bonus_id;

		public int lottery_weight;

		public int lottery_limit;

		public List<DicChainBonusLotteryContent> bonus_content = new List<DicChainBonusLotteryContent>();
	}
}
