/*
 * Holds the coin and add_sale_value for one symbol level.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class DicSymbolCost : ApiStructBase
	{
		public int level;

		public int coin;

		public int add_sale_value;
	}
}
