/*
 * Fetches one arena opponent's information from the server. A caller invokes
 * getRivalInfoAPI.Request with a session ID and an opponent user ID. Request wraps them in
 * getRivalInfoRequest, builds a getRivalInfo job from it, and hands the job to the inherited
 * Request. The job's constructor turns the two values into POST parameters and reads the
 * encryption key and vector from the global user parameters. When the reply arrives, Success
 * parses it into getRivalInfoResponse, calls update, and passes the response and error to the
 * stored callback.
 */
using UnityEngine;
using WebClient.Struct;

namespace WebClient.API.arena
{
	/// <summary>
	/// 対戦相手情報取得 リクエストAPIデータ構造(JSON)
	/// </summary>
	public class getRivalInfoRequest
	{
		/// <summary>
		/// ユーザ毎に払い出されるセッションID
		/// </summary>
		public string session_id;

		/// <summary>
		/// 対戦相手ユーザID
		/// </summary>
		public long opponent_user_id;

		/// <summary>
		/// Both values are stored unchanged; an empty session ID or a zero opponent ID is not
		/// checked here.
		/// </summary>
		public getRivalInfoRequest( string session_id , long opponent_user_id )
		{
			this.session_id = session_id;
			this.opponent_user_id = opponent_user_id;
		}
	}



	/// <summary>
	/// 対戦相手情報取得 レスポンスAPIデータ構造(JSON)
	/// </summary>
	public class getRivalInfoResponse : ApiStructBase
	{
		/// <summary>
		/// API結果
		/// </summary>
		public int result;

		/// <summary>
		/// 対戦相手情報
		/// </summary>
		public ArenaRivalInfo arena_rival_info;

	}



	/// <summary>
	/// 対戦相手情報取得 WebRequest送信
	/// </summary>
	public class getRivalInfo : ApiRequestBase
	{
		/// <summary> 
		/// ここは固定なので変更しないでください。
		/// </summary>
		protected string requestPath = "arena/get_rival_info";
		public override string Path { get { return requestPath; } }

		/// <summary>
		/// レスポンスを通知するデリゲート
		/// </summary>
		private DelegateGetRivalInfo del_success;

		public delegate void DelegateGetRivalInfo( getRivalInfoResponse res , ErrorClass error );

		/// <summary>
		/// 対戦相手情報取得
		/// </summary>
		public getRivalInfo( getRivalInfoRequest req, DelegateGetRivalInfo func, DelegateFailure failure , DelegateTimeOut time_out ) : base(failure,time_out)
		{
			param = GetJobParam;
			// The opponent ID is a long and is sent under the exact key "opponent_user_id", which
			// is the only link between this field and the POST body.
			param.addPostParam("session_id", req.session_id );
			param.addPostParam("opponent_user_id", req.opponent_user_id );

			// アプリ起動時に保存した暗号化/複合化用のキーとベクトルを設定する
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
			this.del_success = func;
		}

		public override void Success(WWW www_)
		{
			base.Success(www_);

			getRivalInfoResponse res = ParseResponse<getRivalInfoResponse>( json );

			res.update();

			// del_success is called without a null check, so the func given to the constructor
			// must not be null.
			del_success( res, error );
		}

		public override ApiStructBase GetResponse()
		{
			return ParseResponse<getRivalInfoResponse>( json );
		}
	}



	/// <summary>
	/// 対戦相手情報取得
	/// </summary>
	public class getRivalInfoAPI : AppAPIRequest<WebClient.API.arena.getRivalInfoResponse>
	{

		/// <summary>
		/// 対戦相手情報取得呼び出し
		/// </summary>
		public void Request( string session_id , long opponent_user_id)
		{
			Request<getRivalInfo>( new getRivalInfo( new getRivalInfoRequest(session_id,opponent_user_id) , Success, Failure , TimeOut ) );
		}

	}

}
