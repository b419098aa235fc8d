/*
 * Sends a draw decision to gatsha/lottery_decision: session ID, schedule ID and draw count go out
 * as POST parameters, and the reply becomes a lotteryDecisionResponse. lotteryDecisionRequest is a
 * plain holder; the lotteryDecision constructor copies its three fields into the job parameters,
 * takes the encryption key and IV from the user parameters and keeps the success callback. Success
 * lets the base class handle the reply first, then parses the inherited json, runs update() and
 * passes the result and the inherited error to the callback.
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
	public class lotteryDecisionRequest
	{
		/// <summary>
		/// セッションID
		/// </summary>
		public string session_id;
		/// <summary>
		/// ガチャBOXのリスト識別用
		/// </summary>
		public int gatsha_schedule_id;
		/// <summary>
		/// 引き回数
		/// </summary>
		public int lot_count;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="session_id">セッションID</param>
		/// <param name="gatsha_schedule_id">ガチャBOXのリスト識別用</param>
		/// <param name="lot_count">引き回数</param>
		public lotteryDecisionRequest(string session_id, int gatsha_schedule_id, int lot_count)
		{
			// The constructor does no checks: a null session ID or a zero or negative lot_count is
			// stored and sent unchanged.
			this.session_id = session_id;
			this.gatsha_schedule_id = gatsha_schedule_id;
			this.lot_count = lot_count;
		}

	}

	
	/// <summary>
	/// レスポンスが返す情報
	/// </summary>
	public class lotteryDecisionResponse : ApiStructBase
	{
		
		/// <summary>
		/// 処理結果ID
		/// 300	: ガチャ復活チャンスBOXが残っています
		/// </summary>
		public int result;
		
		/// <summary>
		/// 該当ラインナップ抽選のモンスター一覧（ガチャBOXリスト）
		/// </summary>
		public List<GatshaData> gatsha;
		
		/// <summary>
		/// 初抽選のキャラクターリスト
		/// </summary>
		public List<int> new_character;

	}

	public class lotteryDecision : ApiRequestBase
	{
		public delegate void DelegateLotteryDecision(lotteryDecisionResponse res, ErrorClass error);
		DelegateLotteryDecision del_success;

		protected string requestPath = "gatsha/lottery_decision";

		public lotteryDecision(lotteryDecisionRequest req, DelegateLotteryDecision func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
		{

			// GetJobParam is fetched before any addPostParam call, since every parameter is added
			// to this object.
			param = GetJobParam;

			param.addPostParam("session_id", req.session_id);
			param.addPostParam("gatsha_schedule_id", req.gatsha_schedule_id);
			param.addPostParam("lot_count", req.lot_count);

			// GameSystem.instance and its user parameters must already exist when the request is
			// built, as they are dereferenced here.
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
            lotteryDecisionResponse res= this.ParseResponse<lotteryDecisionResponse>(json);
            res.update();       
            del_success(res, error); //成功したらレスポンスを渡して呼び出す。			
        }

		public override ApiStructBase GetResponse() {

			// No update() here, unlike Success.
			return this.ParseResponse<lotteryDecisionResponse> (json);
		}


    }


}
