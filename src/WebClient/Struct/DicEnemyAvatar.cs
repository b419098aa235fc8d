/*
 * Holds the appearance parts of one enemy as integer ids, with any number of accessory ids in a
 * list.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class DicEnemyAvatar : ApiStructBase
	{
		public int enemy_id;

		public int body;

		public int hair;

		public int face;

		public int weapon;

		public List<int> accessary = new List<int>();
	}
}
