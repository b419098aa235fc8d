using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace WebClient.API.gift
{
    /// <summary>
	/// リクエスト送る情報
	/// </summary>
	public class deleteRequest
	{
		/// <summary>
		/// セッションID
		/// </summary>
		public string session_id;
		/// <summary>
		/// プレゼントシリアリアルID
		/// </summary>
		public int gift_id;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="session_id">セッションID</param>
		/// <param name="gift_id">プレゼントシリアリアルID</param>
		public deleteRequest(string session_id, int gift_id)
		{
			// gift_id is stored unchecked.
			this.session_id = session_id;
			this.gift_id = gift_id;
		}

	}

	
	/// <summary>
	/// レスポンスが返す情報
	/// </summary>
	public class deleteResponse : ApiStructBase
	{
		
		/// <summary>
		/// 処理結果ID
		/// 400     : 該当 gift_id はすでに削除済です
		/// </summary>
		public int result;

	}

	/// <summary>
	/// Request wrapper for gift/delete. It removes one gift by gift_id; result reports a gift that
	/// is already deleted.
	/// </summary>
	public class delete : ApiRequestBase
	{
		/// <summary>
		/// error comes with the success callback and is checked by the handler.
		/// </summary>
		public delegate void DelegateDelete(deleteResponse res, ErrorClass error);
		DelegateDelete del_success;

		/// <summary>
		/// A relative path under the base URL.
		/// </summary>
		protected string requestPath = "gift/delete";

		public delete(deleteRequest req, DelegateDelete func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
		{

			// Must precede the addPostParam calls.
			param = GetJobParam;

			param.addPostParam("session_id", req.session_id);
			param.addPostParam("gift_id", req.gift_id);

			// The key and IV are read at construction.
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
			// Sets json before the parse below.
			base.Success(www_);			//親クラスのSuccessを呼び出す
            deleteResponse res= this.ParseResponse<deleteResponse>(json);
            // update runs before the handler.
            res.update();       
            // func must be non-null.
            del_success(res, error); //成功したらレスポンスを渡して呼び出す。			
        }

		/// <summary>
		/// Synchronous path: no update and no handler call.
		/// </summary>
		public override ApiStructBase GetResponse() {

			return this.ParseResponse<deleteResponse> (json);
		}


    }


}
