/*
 * Holds a map position at x and y, with its MassData list and one EnemyData.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class MapData : ApiStructBase
	{
		public int x;

		public int y;

		public List<MassData> mass_list = new List<MassData>();

		public EnemyData enemy = new EnemyData();
	}
}
