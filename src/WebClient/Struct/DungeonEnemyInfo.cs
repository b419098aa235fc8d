/*
 * Wraps the EnemyInfo entries of a dungeon in one list.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class DungeonEnemyInfo : ApiStructBase
	{
		public List<EnemyInfo> enemy_list = new List<EnemyInfo>();
	}
}
