/*
 * Opens a treasure chest through gatsha/open_treasure_chest: the session ID, the chest number and
 * the lottery ID are posted, and the reply becomes an openTreasureChestResponse with the reward
 * list and chance flag. openTreasureChestRequest holds the three inputs; the openTreasureChest
 * constructor turns them into POST parameters, sets the encryption key and IV and stores the
 * callback, and Success parses, updates and delivers the reply once the base class has handled the
 * transport result.
 */
using System.Collections.Generic;
using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace WebClient.API.gatsha
{
    /// <summary>
	/// リクエスト送る情報
	/// </summary>
	public class openTreasureChestRequest
	{
		/// <summary>
		/// セッションID
		/// </summary>
		public string session_id;
		/// <summary>
		/// 開ける宝箱の番号
		/// </summary>
		public string open_treasure;
		/// <summary>
		/// ガチャID
		/// </summary>
		public int lottery_id;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="session_id">セッションID</param>
		/// <param name="open_treasure">開ける宝箱の番号</param>
		/// <param name="lottery_id">ガチャID</param>
		public openTreasureChestRequest(string session_id, string open_treasure, int lottery_id)
		{
			this.session_id = session_id;
			// open_treasure is a string, so the chest number is passed through as text with no
			// parsing or range check here.
			this.open_treasure = open_treasure;
			this.lottery_id = lottery_id;
		}

	}

	
	/// <summary>
	/// レスポンスが返す情報
	/// </summary>
	public class openTreasureChestResponse : ApiStructBase
	{
		
		/// <summary>
		/// 宝箱報酬リスト
		/// </summary>
		public List<TreasureChestInfo> item_list;
		
		/// <summary>
		/// 1:ガチャ復活チャンス中
		/// </summary>
		public int is_wchance;

	}

	public class openTreasureChest : ApiRequestBase
	{
		public delegate void DelegateOpenTreasureChest(openTreasureChestResponse res, ErrorClass error);
		DelegateOpenTreasureChest del_success;

		protected string requestPath = "gatsha/open_treasure_chest";

		public openTreasureChest(openTreasureChestRequest req, DelegateOpenTreasureChest func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
		{

			param = GetJobParam;

			param.addPostParam("session_id", req.session_id);
			// The string goes into the parameters as-is; an empty or null value is not rejected
			// here.
			param.addPostParam("open_treasure", req.open_treasure);
			param.addPostParam("lottery_id", req.lottery_id);

			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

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
			base.Success(www_);			//親クラスのSuccessを呼び出す
            // Parsing reads the inherited json only after base.Success has run.
            openTreasureChestResponse res= this.ParseResponse<openTreasureChestResponse>(json);
            res.update();       
            del_success(res, error); //成功したらレスポンスを渡して呼び出す。			
        }

		public override ApiStructBase GetResponse() {

			// Returns the parsed object without update() or the callback.
			return this.ParseResponse<openTreasureChestResponse> (json);
		}


    }


}
