/*
 * Pairs a rank_id with the intimacy value tied to that rank.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class DicCharacterIntimacyRank : ApiStructBase
	{
		public int rank_id;

		public int intimacy;
	}
}
