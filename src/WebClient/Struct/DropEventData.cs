/*
 * Wraps a list of GetItemData drops, and FloorData.event_item_list holds these.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class DropEventData : ApiStructBase
	{
		public List<GetItemData> drop_item_list = new List<GetItemData>();
	}
}
