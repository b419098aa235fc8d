/*
 * Holds one accessory record: its id, an equip_place string that starts empty, and one integer per
 * body slot.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class DicAccesary : ApiStructBase
	{
		public int accesary_id;

		public string equip_place = string.Empty;

		public int hair_style;

		public int hat;

		public int hair;

		public int face;

		public int mouth;

		public int back;

		public int hip;

		public int wrist;
	}
}
