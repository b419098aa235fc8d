/*
 * Holds a session id and a target_param string, both filled by its constructor.
 */
namespace WebClient.API.achievement
{
	public class sendRequest
	{
		public string session_id;
		public string target_param;
		public sendRequest(string session_id, string target_param)
		{
			this.session_id = session_id;
			this.target_param = target_param;
		}
	}
}
