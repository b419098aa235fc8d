/*
 * Holds one character in a mission: its character_id, a string user_id, MemoriaParamData equipment
 * and an avater list of integers.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class MissionCharacterData : ApiStructBase
	{
		public int character_id;

		public string user_id = string.Empty;

		public List<MemoriaParamData> equip_data = new List<MemoriaParamData>();

		public List<int> avater = new List<int>();
	}
}
