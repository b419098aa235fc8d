/*
 * Fetches the intimacy increases that are pending, without applying them. checkIntimacyAPI.Request
 * takes only a session ID, wraps it in checkIntimacyRequest, and passes a checkIntimacy job to the
 * inherited Request. The job sends the session ID as its one POST parameter with the key and
 * vector from the global user parameters. Success parses the reply into checkIntimacyResponse,
 * which has the same add_result list of IntimacyResult as addIntimacyResponse, calls update, and
 * passes it with the error to the callback.
 */
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;

namespace WebClient.API.character
{
	/// <summary>
	/// 親密度加算予定取得 リクエストAPIデータ構造(JSON)
	/// </summary>
	public class checkIntimacyRequest
	{
		/// <summary>
		/// ユーザ毎に払い出されるセッションID
		/// </summary>
		public string session_id;

		public checkIntimacyRequest( string session_id )
		{
			this.session_id = session_id;
		}
	}



	/// <summary>
	/// 親密度加算予定取得 レスポンスAPIデータ構造(JSON)
	/// </summary>
	public class checkIntimacyResponse : ApiStructBase
	{
		/// <summary>
		/// API結果
		/// </summary>
		public int result;

		/// <summary>
		/// 親密度加算結果詳細
		/// </summary>
		public List<IntimacyResult> add_result;

	}



	/// <summary>
	/// 親密度加算予定取得 WebRequest送信
	/// </summary>
	public class checkIntimacy : ApiRequestBase
	{
		/// <summary> 
		/// ここは固定なので変更しないでください。
		/// </summary>
		protected string requestPath = "character/check_intimacy";
		public override string Path { get { return requestPath; } }

		/// <summary>
		/// レスポンスを通知するデリゲート
		/// </summary>
		private DelegateCheckIntimacy del_success;

		public delegate void DelegateCheckIntimacy( checkIntimacyResponse res , ErrorClass error );

		/// <summary>
		/// 親密度加算予定取得
		/// </summary>
		public checkIntimacy( checkIntimacyRequest req, DelegateCheckIntimacy func, DelegateFailure failure , DelegateTimeOut time_out ) : base(failure,time_out)
		{
			param = GetJobParam;
			// The session ID is the only POST parameter; no character is named, so the server
			// decides which entries appear.
			param.addPostParam("session_id", req.session_id );

			// アプリ起動時に保存した暗号化/複合化用のキーとベクトルを設定する
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
			this.del_success = func;
		}

		public override void Success(WWW www_)
		{
			base.Success(www_);

			// base.Success has run by this point, so json and error are read only after it
			// returns.
			checkIntimacyResponse res = ParseResponse<checkIntimacyResponse>( json );

			res.update();

			del_success( res, error );
		}

		public override ApiStructBase GetResponse()
		{
			// Each call re-parses json into a new object that has not had update called on it.
			return ParseResponse<checkIntimacyResponse>( json );
		}
	}



	/// <summary>
	/// 親密度加算予定取得
	/// </summary>
	public class checkIntimacyAPI : AppAPIRequest<WebClient.API.character.checkIntimacyResponse>
	{

		/// <summary>
		/// 親密度加算予定取得呼び出し
		/// </summary>
		public void Request( string session_id)
		{
			Request<checkIntimacy>( new checkIntimacy( new checkIntimacyRequest(session_id) , Success, Failure , TimeOut ) );
		}

	}

}
