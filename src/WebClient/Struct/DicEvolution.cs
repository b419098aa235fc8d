/*
 * Holds the coin cost and rarity for evolving one memoria_id, plus its DicEvolutionCost item list.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class DicEvolution : ApiStructBase
	{
		public int coin;

		public int memoria_id;

		public int rarity;

		public List<DicEvolutionCost> cost_item_list = new List<DicEvolutionCost>();
	}
}
