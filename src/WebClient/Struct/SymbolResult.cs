using System;

namespace WebClient.Struct
{
	/// <summary>
	/// Result of one emblem power up.
	/// </summary>
	[Serializable]
	public class SymbolResult : ApiStructBase
	{
		public int result;
		public SymbolEffect sub_effect = new SymbolEffect();
	}
}
