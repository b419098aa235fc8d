/*
 * Holds one material entry of DicAwakeCost: a master_id, a num and a ruck value.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class DicAwakeMaterialData : ApiStructBase
	{
		public int master_id;

		public int num;

		public int ruck;
	}
}
