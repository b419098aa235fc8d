using UnityEngine;
using WebClient.Struct;

namespace WebClient.API.arena
{
	/// <summary>
	/// ボス戦バトル開始 リクエストAPIデータ構造(JSON)
	/// </summary>
	public class startBossBattleRequest
	{
		/// <summary>
		/// ユーザ毎に払い出されるセッションID
		/// </summary>
		public string session_id;

		/// <summary>
		/// ボス戦に挑戦するボスID
		/// </summary>
		public int boss_battle_id;

		public startBossBattleRequest( string session_id , int boss_battle_id )
		{
			this.session_id = session_id;
			this.boss_battle_id = boss_battle_id;
		}
	}



	/// <summary>
	/// ボス戦バトル開始 レスポンスAPIデータ構造(JSON)
	/// </summary>
	public class startBossBattleResponse : ApiStructBase
	{
		/// <summary>
		/// API結果
		/// </summary>
		public int result;

		/// <summary>
		/// バトルシーケンステーブル
		/// </summary>
		public int enemy_id;

		/// <summary>
		/// ターン制限
		/// </summary>
		public int limit_turn;

		/// <summary>
		/// バトル背景ID
		/// </summary>
		public int bg_id;

		/// <summary>
		/// バトルBGM
		/// </summary>
		public int battle_bgm;

		/// <summary>
		/// シード値
		/// </summary>
		public int seed;

	}



	/// <summary>
	/// ボス戦バトル開始 WebRequest送信
	/// </summary>
	public class startBossBattle : ApiRequestBase
	{
		/// <summary> 
		/// ここは固定なので変更しないでください。
		/// </summary>
		protected string requestPath = "arena/start_boss_battle";
		public override string Path { get { return requestPath; } }

		/// <summary>
		/// レスポンスを通知するデリゲート
		/// </summary>
		private DelegateStartBossBattle del_success;

		public delegate void DelegateStartBossBattle( startBossBattleResponse res , ErrorClass error );

		/// <summary>
		/// ボス戦バトル開始
		/// </summary>
		public startBossBattle( startBossBattleRequest req, DelegateStartBossBattle func, DelegateFailure failure , DelegateTimeOut time_out ) : base(failure,time_out)
		{
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id );
			// boss_battle_id picks the boss, and the battle settings come back in the response
			// fields.
			param.addPostParam("boss_battle_id", req.boss_battle_id );

			// アプリ起動時に保存した暗号化/複合化用のキーとベクトルを設定する
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			// The key and vector saved at startup must be set before sending.
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
			this.del_success = func;
		}

		public override void Success(WWW www_)
		{
			// The base handler fills json and error first.
			base.Success(www_);

			startBossBattleResponse res = ParseResponse<startBossBattleResponse>( json );

			// update runs before the callback, so the caller sees the response after that step.
			res.update();

			// The callback receives the error as well, so seed and the other battle fields should
			// be read only after it is checked.
			del_success( res, error );
		}

		public override ApiStructBase GetResponse()
		{
			// This reparses json and does not call update.
			return ParseResponse<startBossBattleResponse>( json );
		}
	}



	/// <summary>
	/// ボス戦バトル開始
	/// </summary>
	public class startBossBattleAPI : AppAPIRequest<WebClient.API.arena.startBossBattleResponse>
	{

		/// <summary>
		/// ボス戦バトル開始呼び出し
		/// </summary>
		public void Request( string session_id , int boss_battle_id)
		{
			// The shared success, failure and timeout handlers are wired in here.
			Request<startBossBattle>( new startBossBattle( new startBossBattleRequest(session_id,boss_battle_id) , Success, Failure , TimeOut ) );
		}

	}

}
