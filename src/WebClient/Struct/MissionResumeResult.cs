/*
 * Holds the coin, exp and GetItemData items reported for one mission_id.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class MissionResumeResult : ApiStructBase
	{
		public int mission_id;

		public int coin;

		public int exp;

		public List<GetItemData> get_items = new List<GetItemData>();
	}
}
