/*
 * Reply of system/get_infomation: title, category, banner, time and contents.
 */
using WebClient.Struct;

namespace WebClient.API.system {
	public class getInfomationResponse : ApiStructBase {
		public string title;
		public int category;
		public string banner;
		public int time;
		public string contents;
	}
}
