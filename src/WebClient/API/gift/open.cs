using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace WebClient.API.gift
{
    /// <summary>
	/// リクエスト送る情報
	/// </summary>
	public class openRequest
	{
		/// <summary>
		/// セッションID
		/// </summary>
		public string session_id;
		/// <summary>
		/// プレゼントシリアルID
		/// </summary>
		public int gift_id;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="session_id">セッションID</param>
		/// <param name="gift_id">プレゼントシリアルID</param>
		public openRequest(string session_id, int gift_id)
		{
			// gift_id is stored unchecked.
			this.session_id = session_id;
			this.gift_id = gift_id;
		}

	}

	
	/// <summary>
	/// レスポンスが返す情報
	/// </summary>
	public class openResponse : ApiStructBase
	{
		
		/// <summary>
		/// オープンしたメール
		/// </summary>
		public MailData mail_data;

	}

	/// <summary>
	/// Request wrapper for gift/open. It opens one gift by gift_id and returns the opened mail as
	/// mail_data.
	/// </summary>
	public class open : ApiRequestBase
	{
		/// <summary>
		/// error is passed on success; the handler checks it.
		/// </summary>
		public delegate void DelegateOpen(openResponse res, ErrorClass error);
		DelegateOpen del_success;

		/// <summary>
		/// A relative path under the base URL.
		/// </summary>
		protected string requestPath = "gift/open";

		public open(openRequest req, DelegateOpen func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
		{

			// Must come before the post fields.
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
			// Sets json before parsing.
			base.Success(www_);			//親クラスのSuccessを呼び出す
            openResponse res= this.ParseResponse<openResponse>(json);
            // update runs before the handler.
            res.update();       
            // func must be non-null.
            del_success(res, error); //成功したらレスポンスを渡して呼び出す。			
        }

		/// <summary>
		/// Synchronous path: no update and no callback.
		/// </summary>
		public override ApiStructBase GetResponse() {

			return this.ParseResponse<openResponse> (json);
		}


    }


}
