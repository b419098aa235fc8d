/*
 * Wraps a set_list of EnemyIdData entries, and FloorData.enemy_list holds these.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class EnemySetListData : ApiStructBase
	{
		public List<EnemyIdData> set_list = new List<EnemyIdData>();
	}
}
