/*
 * Holds an opponent's costume and weapon EquipData, both built at construction.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class OpponentMemoria : ApiStructBase
	{
		public EquipData costume_equip_data = new EquipData();

		public EquipData weapon_equip_data = new EquipData();
	}
}
