/*
 * Holds a master_id and num pair, reused by the DicEvolution and DicMemoriaDismantle lists.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class DicEvolutionCost : ApiStructBase
	{
		public int master_id;

		public int num;
	}
}
