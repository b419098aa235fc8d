/*
 * Reply of shop/recover_item: changed items, added memoria and summon entries, and an integer
 * refresh_param.
 */
using System.Collections.Generic;
using WebClient.Struct;

namespace WebClient.API.shop {
	public class recoverItemResponse : ApiStructBase {
		public List<UserItem> diff_item;
		public List<EquipIntPair> add_memoria;
		public List<SummonData> add_summon;
		public int refresh_param;
	}
}
