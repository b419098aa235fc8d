/*
 * Links one costume_id to four accessory ids and a still_id.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class DicCostumeSet : ApiStructBase
	{
		public int costume_id;

		public int accesary1_id;

		public int accesary2_id;

		public int accesary3_id;

		public int accesary4_id;

		public int still_id;
	}
}
