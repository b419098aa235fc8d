/*
 * Sends a batch of intimacy increases for characters and receives the result for each.
 * addIntimacyAPI.Request takes a session ID and add_data, a string the caller has already
 * formatted; no map or list is built here. Both go into addIntimacyRequest and then into an
 * addIntimacy job, which sends them as POST parameters with the key and vector from the global
 * user parameters. Success parses the reply into addIntimacyResponse, whose add_result lists
 * IntimacyResult entries, calls update, and passes it with the error to the callback.
 */
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;

namespace WebClient.API.character
{
	/// <summary>
	/// 親密度加算 リクエストAPIデータ構造(JSON)
	/// </summary>
	public class addIntimacyRequest
	{
		/// <summary>
		/// ユーザ毎に払い出されるセッションID
		/// </summary>
		public string session_id;

		/// <summary>
		/// 親密度加算用パラメータ(例:{"123":10,"125":15})
		/// </summary>
		public string add_data;

		/// <summary>
		/// add_data is kept as a raw string; nothing here parses or validates it.
		/// </summary>
		public addIntimacyRequest( string session_id , string add_data )
		{
			this.session_id = session_id;
			this.add_data = add_data;
		}
	}



	/// <summary>
	/// 親密度加算 レスポンスAPIデータ構造(JSON)
	/// </summary>
	public class addIntimacyResponse : ApiStructBase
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
	/// 親密度加算 WebRequest送信
	/// </summary>
	public class addIntimacy : ApiRequestBase
	{
		/// <summary> 
		/// ここは固定なので変更しないでください。
		/// </summary>
		protected string requestPath = "character/add_intimacy";
		public override string Path { get { return requestPath; } }

		/// <summary>
		/// レスポンスを通知するデリゲート
		/// </summary>
		private DelegateAddIntimacy del_success;

		public delegate void DelegateAddIntimacy( addIntimacyResponse res , ErrorClass error );

		/// <summary>
		/// 親密度加算
		/// </summary>
		public addIntimacy( addIntimacyRequest req, DelegateAddIntimacy func, DelegateFailure failure , DelegateTimeOut time_out ) : base(failure,time_out)
		{
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id );
			// The string is sent unchanged, so the caller must format it fully before calling
			// Request.
			param.addPostParam("add_data", req.add_data );

			// アプリ起動時に保存した暗号化/複合化用のキーとベクトルを設定する
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
			this.del_success = func;
		}

		public override void Success(WWW www_)
		{
			base.Success(www_);

			addIntimacyResponse res = ParseResponse<addIntimacyResponse>( json );

			res.update();

			// The callback gets add_result inside the updated response together with error.
			del_success( res, error );
		}

		public override ApiStructBase GetResponse()
		{
			return ParseResponse<addIntimacyResponse>( json );
		}
	}



	/// <summary>
	/// 親密度加算
	/// </summary>
	public class addIntimacyAPI : AppAPIRequest<WebClient.API.character.addIntimacyResponse>
	{

		/// <summary>
		/// 親密度加算呼び出し
		/// </summary>
		public void Request( string session_id , string add_data)
		{
			Request<addIntimacy>( new addIntimacy( new addIntimacyRequest(session_id,add_data) , Success, Failure , TimeOut ) );
		}

	}

}
