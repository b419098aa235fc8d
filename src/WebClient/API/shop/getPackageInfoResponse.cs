/*
 * Reply of shop/get_package_info, holding one ShopItemData in shop_item_data.
 */
using WebClient.Struct;

namespace WebClient.API.shop {
	public class getPackageInfoResponse : ApiStructBase {
		public ShopItemData shop_item_data;
	}
}
