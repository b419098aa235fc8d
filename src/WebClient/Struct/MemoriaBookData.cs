/*
 * Pairs a master_id with an integer status.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class MemoriaBookData : ApiStructBase
	{
		public int master_id;

		public int status;
	}
}
