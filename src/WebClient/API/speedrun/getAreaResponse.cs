/*
 * Reply of speedrun/get_area: an AreaData list, a banner string and an integer free_flag.
 */
using System.Collections.Generic;
using WebClient.Struct;

namespace WebClient.API.speedrun {
	public class getAreaResponse : ApiStructBase {
		public List<AreaData> area_list;
		public string banner;
		public int free_flag;
	}
}
