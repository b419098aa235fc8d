/*
 * Reply of shop/get_product_list: a result code, four integer fields named coin, gem, honer and
 * speedrun, and lists of shop, item and pieces data.
 */
using System.Collections.Generic;
using WebClient.Struct;

namespace WebClient.API.shop {
	public class getProductListResponse : ApiStructBase {
		public int result;
		public int coin;
		public int gem;
		public int honer;
		public int speedrun;
		public List<ShopListData> shop_list;
		public List<ShopItemData> shop_item_list;
		public List<ShopPiecesData> shop_pieces_list;
	}
}
