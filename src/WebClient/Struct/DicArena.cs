/*
 * Wraps the DicArenaTitle entries in one list that starts empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class DicArena : ApiStructBase
	{
		public List<DicArenaTitle> arena_title = new List<DicArenaTitle>();
	}
}
