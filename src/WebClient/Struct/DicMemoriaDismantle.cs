/*
 * Pairs a master_id with a list of DicEvolutionCost items, reusing that cost type.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class DicMemoriaDismantle : ApiStructBase
	{
		public int master_id;

		public List<DicEvolutionCost> item_list = new List<DicEvolutionCost>();
	}
}
