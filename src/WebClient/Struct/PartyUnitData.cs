using System;

namespace WebClient.Struct
{
	/// <summary>
	/// One member of a party: costume and weapon instance ids.
	/// </summary>
	[Serializable]
	public class PartyUnitData : ApiStructBase
	{
		public long costume;
		public long weapon;
	}
}
