using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace WebClient.API.gift
{
    /// <summary>
	/// リクエスト送る情報
	/// </summary>
	public class getCountRequest
	{
		/// <summary>
		/// セッションID
		/// </summary>
		public string session_id;
		/// <summary>
		/// 0以下は有効ゲストのメールのカウントを返す。
        /// 1以上ギフトとメールがminiに格納されている量
		/// </summary>
		public int limit;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="session_id">セッションID</param>
		/// <param name="limit">0以下は有効ゲストのメールのカウントを返す。
        /// 1以上ギフトとメールがminiに格納されている量</param>
		public getCountRequest(string session_id, int limit)
		{
			// limit is sent unchanged; per the field comment, zero or below and one or above ask
			// for different counts.
			this.session_id = session_id;
			this.limit = limit;
		}

	}

	
	/// <summary>
	/// レスポンスが返す情報
	/// </summary>
	public class getCountResponse : ApiStructBase
	{
		
		/// <summary>
		/// リザルトコード
		/// </summary>
		public int result;
		/// <summary>
		/// メールボックスの件数
		/// </summary>
		public int mail_count;
		/// <summary>
		/// プレゼントボックスの件数
		/// </summary>
		public int gift_count;

	}

	/// <summary>
	/// Request wrapper for gift/get_count. It posts session_id and limit, and the response carries
	/// mail_count and gift_count.
	/// </summary>
	public class getCount : ApiRequestBase
	{
		/// <summary>
		/// error is passed on success and should be checked.
		/// </summary>
		public delegate void DelegateGetCount(getCountResponse res, ErrorClass error);
		DelegateGetCount del_success;

		/// <summary>
		/// A relative path appended by the base class.
		/// </summary>
		protected string requestPath = "gift/get_count";

		public getCount(getCountRequest req, DelegateGetCount func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
		{

			// Must be taken before the post fields are added.
			param = GetJobParam;

			param.addPostParam("session_id", req.session_id);
			// The int is posted as is; there is no clamping, so negative values reach the server.
			param.addPostParam("limit", req.limit);

			// The key and IV are read at construction.
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

			// Only called from Success.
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
			// Sets json before the parse.
			base.Success(www_);			//親クラスのSuccessを呼び出す
            getCountResponse res= this.ParseResponse<getCountResponse>(json);
            // update runs before the handler.
            res.update();       
            // func must not be null.
            del_success(res, error); //成功したらレスポンスを渡して呼び出す。			
        }

		/// <summary>
		/// Synchronous path: no update and no handler.
		/// </summary>
		public override ApiStructBase GetResponse() {

			return this.ParseResponse<getCountResponse> (json);
		}


    }


}
