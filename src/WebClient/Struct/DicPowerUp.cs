/*
 * Holds a master_id and num pair, shaped like DicEvolutionCost.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class DicPowerUp : ApiStructBase
	{
		public int master_id;

		public int num;
	}
}
