/*
 * Reply of shop/get_shop_list: a ShopInfo list and an integer stamina_recovery_limit.
 */
using System.Collections.Generic;
using WebClient.Struct;

namespace WebClient.API.shop {
	public class getShopListResponse : ApiStructBase {
		public List<ShopInfo> shop_info;
		public int stamina_recovery_limit;
	}
}
