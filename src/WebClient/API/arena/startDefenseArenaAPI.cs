/*
 * Starts an arena battle from a defense record, for example to replay a fight in which the player
 * defended. startDefenseArenaAPI.Request takes a session ID and a defense record ID, wraps them in
 * startDefenseArenaRequest, and passes a startDefenseArena job to the inherited Request. The job
 * sends both values as POST parameters with the key and vector from the global user parameters.
 * Its response uses the same ArenaStartArena type as startArenaResponse, so both start paths feed
 * the same battle start data.
 */
using UnityEngine;
using WebClient.Struct;

namespace WebClient.API.arena
{
	/// <summary>
	/// 対戦開始処理 リクエストAPIデータ構造(JSON)
	/// </summary>
	public class startDefenseArenaRequest
	{
		/// <summary>
		/// ユーザ毎に払い出されるセッションID
		/// </summary>
		public string session_id;

		/// <summary>
		/// 防衛履歴ID
		/// </summary>
		public int defense_recoad_id;

		/// <summary>
		/// defense_recoad_id is stored as given, without a range check.
		/// </summary>
		public startDefenseArenaRequest( string session_id , int defense_recoad_id )
		{
			this.session_id = session_id;
			this.defense_recoad_id = defense_recoad_id;
		}
	}



	/// <summary>
	/// 対戦開始処理 レスポンスAPIデータ構造(JSON)
	/// </summary>
	public class startDefenseArenaResponse : ApiStructBase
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
	public class startDefenseArena : ApiRequestBase
	{
		/// <summary> 
		/// ここは固定なので変更しないでください。
		/// </summary>
		protected string requestPath = "arena/start_defense_arena";
		public override string Path { get { return requestPath; } }

		/// <summary>
		/// レスポンスを通知するデリゲート
		/// </summary>
		private DelegateStartDefenseArena del_success;

		public delegate void DelegateStartDefenseArena( startDefenseArenaResponse res , ErrorClass error );

		/// <summary>
		/// 対戦開始処理
		/// </summary>
		public startDefenseArena( startDefenseArenaRequest req, DelegateStartDefenseArena func, DelegateFailure failure , DelegateTimeOut time_out ) : base(failure,time_out)
		{
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id );
			// The key string "defense_recoad_id" matches the field name exactly and is the only
			// thing that decides the POST name.
			param.addPostParam("defense_recoad_id", req.defense_recoad_id );

			// アプリ起動時に保存した暗号化/複合化用のキーとベクトルを設定する
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
			this.del_success = func;
		}

		public override void Success(WWW www_)
		{
			base.Success(www_);

			startDefenseArenaResponse res = ParseResponse<startDefenseArenaResponse>( json );

			res.update();

			// del_success is called without a null check, so the func passed in must not be null.
			del_success( res, error );
		}

		public override ApiStructBase GetResponse()
		{
			// Parses json afresh on each call; the returned object has not had update called on
			// it, unlike the one passed to the callback.
			return ParseResponse<startDefenseArenaResponse>( json );
		}
	}



	/// <summary>
	/// 対戦開始処理
	/// </summary>
	public class startDefenseArenaAPI : AppAPIRequest<WebClient.API.arena.startDefenseArenaResponse>
	{

		/// <summary>
		/// 対戦開始処理呼び出し
		/// </summary>
		public void Request( string session_id , int defense_recoad_id)
		{
			Request<startDefenseArena>( new startDefenseArena( new startDefenseArenaRequest(session_id,defense_recoad_id) , Success, Failure , TimeOut ) );
		}

	}

}
