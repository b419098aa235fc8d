using System.Collections.Generic;
using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace WebClient.API.gatsha
{
    /// <summary>
	/// リクエスト送る情報
	/// </summary>
	public class pullRequest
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
		/// プライスID
		/// </summary>
		public int price_id;
		/// <summary>
		/// 引き回数
		/// </summary>
		public int pull_count;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="session_id">セッションID</param>
		/// <param name="lottery_id">ガチャID</param>
		/// <param name="price_id">プライスID</param>
		/// <param name="pull_count">引き回数</param>
		public pullRequest(string session_id, int lottery_id, int price_id, int pull_count)
		{
			// The four values are stored without validation; pull_count and price_id are not
			// checked here.
			this.session_id = session_id;
			this.lottery_id = lottery_id;
			this.price_id = price_id;
			this.pull_count = pull_count;
		}

	}

	
	/// <summary>
	/// レスポンスが返す情報
	/// </summary>
	public class pullResponse : ApiStructBase
	{
		
		/// <summary>
		/// 処理結果ID
		/// 300     : ガチャ復活チャンスBOXが残っています
		/// </summary>
		public int result;
		
		/// <summary>
		/// lottery_idのガチャリスト
		/// </summary>
		public List<LotteryPull> pull_list;
		
		/// <summary>
        /// 再pullコスト
		/// </summary>
		public int next_cost;

	}

	/// <summary>
	/// Request wrapper for gatsha/pull. It posts the lottery, price and count, and the response
	/// parses into pullResponse, which includes next_cost.
	/// </summary>
	public class pull : ApiRequestBase
	{
		/// <summary>
		/// The handler gets error on success as well.
		/// </summary>
		public delegate void DelegatePull(pullResponse res, ErrorClass error);
		DelegatePull del_success;

		/// <summary>
		/// A relative path appended by the base class.
		/// </summary>
		protected string requestPath = "gatsha/pull";

		public pull(pullRequest req, DelegatePull func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
		{

			// Must be fetched before adding the four post fields.
			param = GetJobParam;

			param.addPostParam("session_id", req.session_id);
			param.addPostParam("lottery_id", req.lottery_id);
			// price_id and pull_count are sent exactly as given; the server decides whether they
			// are valid.
			param.addPostParam("price_id", req.price_id);
			param.addPostParam("pull_count", req.pull_count);

			// The key and IV come from the user parameters at the time of construction.
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

			// Called only from Success.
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
			// Sets up json and error before the parse.
			base.Success(www_);			//親クラスのSuccessを呼び出す
            pullResponse res= this.ParseResponse<pullResponse>(json);
            // update precedes the handler.
            res.update();       
            // The handler is called unchecked, so it must be non-null.
            del_success(res, error); //成功したらレスポンスを渡して呼び出す。			
        }

		/// <summary>
		/// Synchronous path: returns the parsed response without update or callback.
		/// </summary>
		public override ApiStructBase GetResponse() {

			return this.ParseResponse<pullResponse> (json);
		}


    }


}
