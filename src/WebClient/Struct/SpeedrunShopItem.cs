using System;

namespace WebClient.Struct
{
	/// <summary>
	/// One item of the speedrun shop.
	/// </summary>
	[Serializable]
	public class SpeedrunShopItem : ApiStructBase
	{
	}
}
