/*
 * Pairs an EquipData in memoria_data, built at construction, with an integer value.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class EquipIntPair : ApiStructBase
	{
		public EquipData memoria_data = new EquipData();

		public int value;
	}
}
