using System;

namespace WebClient.Struct
{
	/// <summary>
	/// One piece exchange of the product list.
	/// </summary>
	[Serializable]
	public class ShopPiecesData : ApiStructBase
	{
	}
}
