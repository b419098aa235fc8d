using System;

namespace WebClient.Struct
{
	/// <summary>
	/// One item out of a treasure chest.
	/// </summary>
	[Serializable]
	public class TreasureChestInfo : ApiStructBase
	{
	}
}
