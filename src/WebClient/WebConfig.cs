namespace WebClient
{
	/// <summary>
	/// Where the client sends its calls, and the fixed keys of the protocol. SERVER_PATH starts from the
	/// setting GAME_SERVER_URL and is replaced by the game_url that system/get_game_version answers.
	/// </summary>
	public static class WebConfig
	{
		public static string SERVER_PATH = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8080/";	//!< 接続先 (末尾は/)

		public const string DUMMY_TYPE = "dummy_type_key_for_no_session_32";		//!< セッション前の暗号化key
		public const string DUMMY_MODE = "dummy_mode_iv_16";						//!< 暗号化vi
		public const string GAME_VERSION_KEY = "game_version_key_for_check_32byt";	//!< バージョン確認用の暗号化key
	}
}
