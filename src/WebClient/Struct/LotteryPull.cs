/*
 * Holds a new_still_id and an EquipData that is built at construction.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class LotteryPull : ApiStructBase
	{
		public int new_still_id;

		public EquipData equip_data = new EquipData();
	}
}
