/*
 * Reply of system/get_game_version: four URL strings and an integer is_review.
 */
using WebClient.Struct;

namespace WebClient.API.system {
	public class getGameVersionResponse : ApiStructBase {
		public string game_url;
		public string resource_url;
		public string aterm_url;
		public string info_url;
		public int is_review;
	}
}
