using System;

namespace WebClient.Struct
{
	/// <summary>
	/// One sub effect of an emblem.
	/// </summary>
	[Serializable]
	public class SymbolEffect : ApiStructBase
	{
		public int param_type;
		public int value;
		public int level;
	}
}
