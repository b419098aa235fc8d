/*
 * Holds a mission_id and mission_type pair, and DungeonData.floor_list holds these.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class FloorInfo : ApiStructBase
	{
		public int mission_id;

		public int mission_type;
	}
}
