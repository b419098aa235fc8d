/*
 * Posts a session ID and lottery ID to gatsha/reset_box and parses the reply into a
 * resetBoxResponse whose only field is the result code. resetBoxRequest just holds the two inputs;
 * the resetBox constructor copies them into POST parameters, sets the encryption key and IV from
 * the user parameters and stores the callback that Success calls after parsing and update().
 */
using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace WebClient.API.gatsha
{
    /// <summary>
	/// リクエスト送る情報
	/// </summary>
	public class resetBoxRequest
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
		public resetBoxRequest(string session_id, int lottery_id)
		{
			this.session_id = session_id;
			this.lottery_id = lottery_id;
		}

	}

	
	/// <summary>
	/// レスポンスが返す情報
	/// </summary>
	public class resetBoxResponse : ApiStructBase
	{
		
		/// <summary>
		/// 処理結果ID
		/// 300	: ガチャ復活チャンスBOXが残っています
		/// </summary>
		public int result;

	}

	public class resetBox : ApiRequestBase
	{
		public delegate void DelegateResetBox(resetBoxResponse res, ErrorClass error);
		/// <summary>
		/// Set only by the constructor and invoked without a null check in Success, so it must not
		/// be null.
		/// </summary>
		DelegateResetBox del_success;

		protected string requestPath = "gatsha/reset_box";

		public resetBox(resetBoxRequest req, DelegateResetBox func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
		{

			param = GetJobParam;

			param.addPostParam("session_id", req.session_id);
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
            resetBoxResponse res= this.ParseResponse<resetBoxResponse>(json);
            res.update();       
            // The callback gets the parsed response whatever its result code; this class does not
            // branch on result.
            del_success(res, error); //成功したらレスポンスを渡して呼び出す。			
        }

		public override ApiStructBase GetResponse() {

			// Parses without update() and without invoking the callback, unlike Success.
			return this.ParseResponse<resetBoxResponse> (json);
		}


    }


}
