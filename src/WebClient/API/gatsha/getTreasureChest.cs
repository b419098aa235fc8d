using System.Collections.Generic;
using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace WebClient.API.gatsha
{
    /// <summary>
	/// リクエスト送る情報
	/// </summary>
	public class getTreasureChestRequest
	{
		/// <summary>
		/// セッションID
		/// </summary>
		public string session_id;
		/// <summary>
		/// ガチャID
		/// </summary>
		public int lottery_id;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="session_id">セッションID</param>
		/// <param name="lottery_id">ガチャID</param>
		public getTreasureChestRequest(string session_id, int lottery_id)
		{
			// Copied as given, with no range check on lottery_id.
			this.session_id = session_id;
			this.lottery_id = lottery_id;
		}

	}

	
	/// <summary>
	/// レスポンスが返す情報
	/// </summary>
	public class getTreasureChestResponse : ApiStructBase
	{
		
		/// <summary>
		/// 宝箱リスト maxが0x5F
		/// </summary>
		public List<int> treasure_list;
		
		/// <summary>
		/// 開けた宝箱数
		/// </summary>
		public int open_cnt;
		
		/// <summary>
		/// 1:ガチャ復活チャンス中
		/// </summary>
		public int is_wchance;

	}

	/// <summary>
	/// Request wrapper for gatsha/get_treasure_chest. It posts session_id and lottery_id, and the
	/// response parses into getTreasureChestResponse.
	/// </summary>
	public class getTreasureChest : ApiRequestBase
	{
		/// <summary>
		/// On success the error argument is still passed and should be checked by the handler.
		/// </summary>
		public delegate void DelegateGetTreasureChest(getTreasureChestResponse res, ErrorClass error);
		DelegateGetTreasureChest del_success;

		/// <summary>
		/// Relative to the base URL held by the base class.
		/// </summary>
		protected string requestPath = "gatsha/get_treasure_chest";

		public getTreasureChest(getTreasureChestRequest req, DelegateGetTreasureChest func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
		{

			// Must come before the addPostParam calls, which fill this parameter object.
			param = GetJobParam;

			param.addPostParam("session_id", req.session_id);
			// The key name must match the server field lottery_id exactly; the int is passed
			// straight to addPostParam.
			param.addPostParam("lottery_id", req.lottery_id);

			// The key and IV are read at construction time from the current user parameters.
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

			// The handler is only called from Success.
			del_success = func;
		}

        /// <summary>
        /// リクエストパスを返すゲッタ
        /// リクエストパスは、レスポンスが返ってくるURLから、http(s)://hoge/hoge/までを省いたものをいれてください
        /// 例
        /// URL			:	http://test.jp/hoge/fuga/foo/bar.php
        /// requestPath	:	hoge/fuga/foo/bar.php
        /// </summary>
        public override string Path { get { return requestPath; } }

		/// <summary>
		/// 成功すると呼ばれるSuccess
		/// 引数: wwwで帰ってきた値
		/// </summary>
		/// <param name="www_"></param>
		public override void Success(WWW www_)
		{
			// Runs first so that json and error are ready for the parse below.
			base.Success(www_);			//親クラスのSuccessを呼び出す

            getTreasureChestResponse res= this.ParseResponse<getTreasureChestResponse>(json);
            // Post-parse update happens before the handler runs.
            res.update();       
            // No null check, so func must not be null.
            del_success(res, error); //成功したらレスポンスを渡して呼び出す。			
        }

		/// <summary>
		/// For the synchronous path: it returns the parsed response without update and without
		/// calling the handler.
		/// </summary>
		public override ApiStructBase GetResponse() {

			return this.ParseResponse<getTreasureChestResponse> (json);
		}


    }


}
