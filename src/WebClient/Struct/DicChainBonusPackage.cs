/*
 * Groups DicChainBonusData entries under one package_id, and the list starts empty rather than
 * null.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class DicChainBonusPackage : ApiStructBase
	{
		public int package_id;

		public List<DicChainBonusData> chain_bonus_list = new List<DicChainBonusData>();
	}
}
