/*
 * Holds a numbered, named preset that itself lists PartyPresetData entries, so one preset can
 * carry several parties.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class PartyPresetDataSpeedrun : ApiStructBase
	{
		public int party_preset_num;

		public string party_preset_name = string.Empty;

		public List<PartyPresetData> party = new List<PartyPresetData>();
	}
}
