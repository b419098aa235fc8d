namespace WebClient
{
	/// <summary>
	/// State of an HttpRequest: IDLE may Begin, BUZY is posting, and the others tell how the last job ended.
	/// </summary>
	public enum HttpRequestStatus
	{
		IDLE,			//!< 待機
		BUZY,			//!< ポスティング中
		DISCONNECT,		//!< 切断リクエスト
		TIME_OUT,		//!< タイムアウト
		ERROR,			//!< エラー
		SUCCESS,		//!< 成功
	}
}
