/*
 * Holds a max_level list of integers that starts empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class DicRarity : ApiStructBase
	{
		public List<int> max_level = new List<int>();
	}
}
