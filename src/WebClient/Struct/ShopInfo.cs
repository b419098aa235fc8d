using System;

namespace WebClient.Struct
{
	/// <summary>
	/// One shop tab.
	/// </summary>
	[Serializable]
	public class ShopInfo : ApiStructBase
	{
		public int manage_shop_id;
		public int is_new;
		public int is_sale;
	}
}
