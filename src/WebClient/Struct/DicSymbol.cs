/*
 * Holds one symbol record with a rarity and two effects, each stored as a type and value pair.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class DicSymbol : ApiStructBase
	{
		public int symbol_id;

		public int rarity;

		public int set_effect_type;

		public int set_effect_value;

		public int main_effect_type;

		public int main_effect_value;
	}
}
