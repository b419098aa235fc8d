namespace WebClient.API
{
	/// <summary>
	/// The error of an answer. command tells the client what to do: 1 restart, 2 maintenance, 3 retry,
	/// 4 app update, 5 resource update, anything else is left to the caller's failure handler.
	/// </summary>
	[System.Serializable]
	public class ErrorClass
	{
		public string code;		//!< エラーコード
		public string message;		//!< 表示用メッセージ
		public int command;			//!< クライアントの対応
	}
}
