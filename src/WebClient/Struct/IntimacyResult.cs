/*
 * Holds an intimacy result for one master_id: the intimacy value, GetItemData items, and an
 * is_rankup integer.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class IntimacyResult : ApiStructBase
	{
		public int master_id;

		public int intimacy;

		public List<GetItemData> item = new List<GetItemData>();

		public int is_rankup;
	}
}
