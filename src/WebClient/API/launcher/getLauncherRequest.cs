using System.Collections.Generic;
using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace WebClient.API.launcher
{
    /// <summary>
	/// リクエスト送る情報
	/// </summary>
	public class getLauncherRequest
	{
		/// <summary>
		/// セッションID
		/// </summary>
		public string session_id;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="session_id">セッションID</param>
		public getLauncherRequest(string session_id)
		{
			// The session ID is stored as given, with no null or empty check.
			this.session_id = session_id;
		}

	}

	
	/// <summary>
	/// レスポンスが返す情報
	/// </summary>
	public class getLauncherResponse : ApiStructBase
	{
		
		/// <summary>
		/// ランチャー情報
		/// </summary>
		public List<LauncherInfo> launcher_list;

	}
}
