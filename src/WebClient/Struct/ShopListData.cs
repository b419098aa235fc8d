using System;

namespace WebClient.Struct
{
	/// <summary>
	/// One shop of the product list.
	/// </summary>
	[Serializable]
	public class ShopListData : ApiStructBase
	{
	}
}
