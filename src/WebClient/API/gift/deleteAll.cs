/*
 * Posts only a session ID to gift/delete_all and turns the reply into a deleteAllResponse holding
 * a result code. deleteAllRequest carries the session ID; the deleteAll constructor adds it as a
 * POST parameter, sets the encryption key and IV from the current user parameters and stores the
 * callback, which Success calls with the parsed, updated response and the inherited error.
 */
using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace WebClient.API.gift
{
    /// <summary>
	/// リクエスト送る情報
	/// </summary>
	public class deleteAllRequest
	{
		/// <summary>
		/// セッションID
		/// </summary>
		public string session_id;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="session_id">セッションID</param>
		public deleteAllRequest(string session_id)
		{
			this.session_id = session_id;
		}

	}

	
	/// <summary>
	/// レスポンスが返す情報
	/// </summary>
	public class deleteAllResponse : ApiStructBase
	{
		
		/// <summary>
		/// 処理結果ID
		/// 400     : まだ受け取ってないプレゼントがあります
		/// </summary>
		public int result;

	}

	public class deleteAll : ApiRequestBase
	{
		public delegate void DelegateDeleteAll(deleteAllResponse res, ErrorClass error);
		DelegateDeleteAll del_success;

		protected string requestPath = "gift/delete_all";

		public deleteAll(deleteAllRequest req, DelegateDeleteAll func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
		{

			param = GetJobParam;

			param.addPostParam("session_id", req.session_id);

			// Read once at construction, so later changes to the user parameters do not reach this
			// request.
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
            deleteAllResponse res= this.ParseResponse<deleteAllResponse>(json);
            res.update();       
            // Called with the parsed response whatever its result code; checking result is left to
            // the callback.
            del_success(res, error); //成功したらレスポンスを渡して呼び出す。			
        }

		public override ApiStructBase GetResponse() {

			return this.ParseResponse<deleteAllResponse> (json);
		}


    }


}
