/*
 * Reply of system/resource_version: the integers result and last_policy_time.
 */
using WebClient.Struct;

namespace WebClient.API.system {
	public class resourceVersionResponse : ApiStructBase {
		public int result;
		public int last_policy_time;
	}
}
