/*
 * Pairs a pirce_id with a memoria_id, both stored as plain integers.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class DropPieceInfo : ApiStructBase
	{
		public int pirce_id;

		public int memoria_id;
	}
}
