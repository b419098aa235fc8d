using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	/// <summary>
	/// An emblem that the user owns.
	/// </summary>
	[Serializable]
	public class SymbolData : ApiStructBase
	{
		public long instance_id;
		public int master_id;
		public int level;
		public int status;
		public int item_type;
		public int item;
		public List<SymbolEffect> sub_effect = new List<SymbolEffect>();
	}
}
