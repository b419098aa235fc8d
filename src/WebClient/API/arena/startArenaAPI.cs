/*
 * Starts an arena battle against a chosen opponent. startArenaAPI.Request takes a session ID and
 * an opponent user ID, wraps them in startArenaRequest, and passes a startArena job to the
 * inherited Request. The job sends both as POST parameters and sets the encryption key and vector
 * from the global user parameters. Success parses the reply into startArenaResponse, whose
 * arena_start_arena holds the battle start data, calls update, and hands it with the error to the
 * callback.
 */
using UnityEngine;
using WebClient.Struct;

namespace WebClient.API.arena
{
	/// <summary>
	/// 対戦開始処理 リクエストAPIデータ構造(JSON)
	/// </summary>
	public class startArenaRequest
	{
		/// <summary>
		/// ユーザ毎に払い出されるセッションID
		/// </summary>
		public string session_id;

		/// <summary>
		/// 対戦相手ユーザID
		/// </summary>
		public int opponent_user_id;

		/// <summary>
		/// opponent_user_id is an int here; both values are stored without any check.
		/// </summary>
		public startArenaRequest( string session_id , int opponent_user_id )
		{
			this.session_id = session_id;
			this.opponent_user_id = opponent_user_id;
		}
	}



	/// <summary>
	/// 対戦開始処理 レスポンスAPIデータ構造(JSON)
	/// </summary>
	public class startArenaResponse : ApiStructBase
	{
		/// <summary>
		/// API結果
		/// </summary>
		public int result;

		/// <summary>
		/// 対戦開始詳細データ
		/// </summary>
		public ArenaStartArena arena_start_arena;

	}



	/// <summary>
	/// 対戦開始処理 WebRequest送信
	/// </summary>
	public class startArena : ApiRequestBase
	{
		/// <summary> 
		/// ここは固定なので変更しないでください。
		/// </summary>
		protected string requestPath = "arena/start_arena";
		public override string Path { get { return requestPath; } }

		/// <summary>
		/// レスポンスを通知するデリゲート
		/// </summary>
		private DelegateStartArena del_success;

		public delegate void DelegateStartArena( startArenaResponse res , ErrorClass error );

		/// <summary>
		/// 対戦開始処理
		/// </summary>
		public startArena( startArenaRequest req, DelegateStartArena func, DelegateFailure failure , DelegateTimeOut time_out ) : base(failure,time_out)
		{
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id );
			// Sent under the same "opponent_user_id" key as the rival info request, as an int
			// instead of a long.
			param.addPostParam("opponent_user_id", req.opponent_user_id );

			// アプリ起動時に保存した暗号化/複合化用のキーとベクトルを設定する
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
			this.del_success = func;
		}

		public override void Success(WWW www_)
		{
			base.Success(www_);

			startArenaResponse res = ParseResponse<startArenaResponse>( json );

			res.update();

			// base.Success has already run, so json and error are read only after it returns; the
			// callback then gets the updated response.
			del_success( res, error );
		}

		public override ApiStructBase GetResponse()
		{
			return ParseResponse<startArenaResponse>( json );
		}
	}



	/// <summary>
	/// 対戦開始処理
	/// </summary>
	public class startArenaAPI : AppAPIRequest<WebClient.API.arena.startArenaResponse>
	{

		/// <summary>
		/// 対戦開始処理呼び出し
		/// </summary>
		public void Request( string session_id , int opponent_user_id)
		{
			Request<startArena>( new startArena( new startArenaRequest(session_id,opponent_user_id) , Success, Failure , TimeOut ) );
		}

	}

}
