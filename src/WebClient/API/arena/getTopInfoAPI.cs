/*
 * Requests the arena top screen data for the current session. getTopInfoAPI.Request builds a
 * getTopInfoRequest holding only the session ID and passes it to a getTopInfo job. The job sends
 * that ID as its one POST parameter, encrypted with the key and vector taken from the global user
 * parameters. On a reply, Success parses getTopInfoResponse, calls update on it, and passes it and
 * the error to the callback.
 */
using UnityEngine;
using WebClient.Struct;

namespace WebClient.API.arena
{
	/// <summary>
	/// トップ情報取得 リクエストAPIデータ構造(JSON)
	/// </summary>
	public class getTopInfoRequest
	{
		/// <summary>
		/// ユーザ毎に払い出されるセッションID
		/// </summary>
		public string session_id;

		public getTopInfoRequest( string session_id )
		{
			this.session_id = session_id;
		}
	}



	/// <summary>
	/// トップ情報取得 レスポンスAPIデータ構造(JSON)
	/// </summary>
	public class getTopInfoResponse : ApiStructBase
	{
		/// <summary>
		/// API結果
		/// </summary>
		public int result;

		/// <summary>
		/// 闘技場トップ情報
		/// </summary>
		public ArenaTopInfo arena_info;

	}



	/// <summary>
	/// トップ情報取得 WebRequest送信
	/// </summary>
	public class getTopInfo : ApiRequestBase
	{
		/// <summary> 
		/// ここは固定なので変更しないでください。
		/// </summary>
		protected string requestPath = "arena/get_top_info";
		public override string Path { get { return requestPath; } }

		/// <summary>
		/// レスポンスを通知するデリゲート
		/// </summary>
		private DelegateGetTopInfo del_success;

		public delegate void DelegateGetTopInfo( getTopInfoResponse res , ErrorClass error );

		/// <summary>
		/// トップ情報取得
		/// </summary>
		public getTopInfo( getTopInfoRequest req, DelegateGetTopInfo func, DelegateFailure failure , DelegateTimeOut time_out ) : base(failure,time_out)
		{
			param = GetJobParam;
			// The session ID is the only POST parameter; no other filter or option is sent.
			param.addPostParam("session_id", req.session_id );

			// アプリ起動時に保存した暗号化/複合化用のキーとベクトルを設定する
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
			this.del_success = func;
		}

		public override void Success(WWW www_)
		{
			// base.Success runs first, so json and error are read only after it returns.
			base.Success(www_);

			getTopInfoResponse res = ParseResponse<getTopInfoResponse>( json );

			res.update();

			del_success( res, error );
		}

		public override ApiStructBase GetResponse()
		{
			// Each call parses json again and returns a new object that has not had update called
			// on it, unlike the one Success passes to the callback.
			return ParseResponse<getTopInfoResponse>( json );
		}
	}



	/// <summary>
	/// トップ情報取得
	/// </summary>
	public class getTopInfoAPI : AppAPIRequest<WebClient.API.arena.getTopInfoResponse>
	{

		/// <summary>
		/// トップ情報取得呼び出し
		/// </summary>
		public void Request( string session_id)
		{
			Request<getTopInfo>( new getTopInfo( new getTopInfoRequest(session_id) , Success, Failure , TimeOut ) );
		}

	}

}
