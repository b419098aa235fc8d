/*
 * Holds one chain bonus effect as four integers keyed by chain_bonus_id.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class DicChainBonus : ApiStructBase
	{
		public int chain_bonus_id;

		public int effect_type;

		public int effect_amount;

		public int buffer_time;
	}
}
