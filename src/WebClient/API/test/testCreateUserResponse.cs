/*
 * Reply shape with result, user_data, auth_id and session_id.
 */
using WebClient.Struct;

namespace WebClient.API.test {
	public class testCreateUserResponse : ApiStructBase {
		public int result;
		public UserData user_data;
		public string auth_id;
		public string session_id;
	}
}
