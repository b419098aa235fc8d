/*
 * Holds a master_id and lv with a list of SymbolData entries named symbol_id.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class MemoriaParamData : ApiStructBase
	{
		public int master_id;

		public int lv;

		public List<SymbolData> symbol_id = new List<SymbolData>();
	}
}
