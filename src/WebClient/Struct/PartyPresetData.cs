/*
 * Holds one party preset: its number and name, the PartyUnitData entries in party_data, and a
 * summon_id.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class PartyPresetData : ApiStructBase
	{
		public int party_preset_num;

		public string party_preset_name = string.Empty;

		public List<PartyUnitData> party_data = new List<PartyUnitData>();

		public int summon_id;
	}
}
