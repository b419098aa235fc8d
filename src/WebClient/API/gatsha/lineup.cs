/*
 * Posts a session ID and lottery ID to gatsha/lineup and turns the JSON reply into a
 * lineupResponse. lineupRequest only carries the two values; the lineup constructor copies them
 * into POST parameters, sets the encryption key and IV from the current user parameters and stores
 * the success callback. Once the transport succeeds, Success parses the reply, calls update() on
 * it and hands it with the inherited error to that callback, while GetResponse only parses.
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
	public class lineupRequest
	{
		/// <summary>
		/// セッションID
		/// </summary>
		public string session_id;
		/// <summary>
		/// ガチャID
		/// </summary>
		public int gatsha_lottery_id;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="session_id">セッションID</param>
		/// <param name="gatsha_lottery_id">ガチャID</param>
		public lineupRequest(string session_id, int gatsha_lottery_id)
		{
			this.session_id = session_id;
			this.gatsha_lottery_id = gatsha_lottery_id;
		}

	}

	
	/// <summary>
	/// レスポンスが返す情報
	/// </summary>
	public class lineupResponse : ApiStructBase
	{
		
		/// <summary>
		/// 処理結果ID
		/// 300     : ガチャ復活チャンスBOXが残っています
		/// </summary>
		public int result;
		
		/// <summary>
		/// 該当ラインナップ抽選のモンスター一覧（ガチャBOXリスト）
		/// </summary>
		public List<GatshaData> gatsha;

	}

	public class lineup : ApiRequestBase
	{
		public delegate void DelegateLineup(lineupResponse res, ErrorClass error);
		DelegateLineup del_success;

		protected string requestPath = "gatsha/lineup";

		public lineup(lineupRequest req, DelegateLineup func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
		{

			param = GetJobParam;

			param.addPostParam("session_id", req.session_id);
			// This key is gatsha_lottery_id, unlike the lottery_id key used by the other gatsha
			// requests.
			param.addPostParam("gatsha_lottery_id", req.gatsha_lottery_id);

			// Key and IV are read once here, so a request built before the user parameters change
			// keeps the older values.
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
            lineupResponse res= this.ParseResponse<lineupResponse>(json);
            res.update();       
            // del_success is invoked without a null check, so the constructor's func must not be
            // null.
            del_success(res, error); //成功したらレスポンスを渡して呼び出す。			
        }

		public override ApiStructBase GetResponse() {

			// Parses only: no update() call and no callback, unlike Success.
			return this.ParseResponse<lineupResponse> (json);
		}


    }


}
