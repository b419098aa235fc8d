/*
 * Posts a session ID and gift ID to gift/open_gacha_mail and parses the reply into an
 * openGachaMailResponse carrying the opened mail. openGachaMailRequest holds the two inputs; the
 * openGachaMail constructor copies them into POST parameters, sets the encryption key and IV from
 * the current user parameters and stores the callback. Success runs the base handling, parses the
 * inherited json, calls update() and passes the response with the inherited error to that
 * callback.
 */
using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace WebClient.API.gift
{
    /// <summary>
	/// リクエスト送る情報
	/// </summary>
	public class openGachaMailRequest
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
		public openGachaMailRequest(string session_id, int gift_id)
		{
			this.session_id = session_id;
			this.gift_id = gift_id;
		}

	}

	
	/// <summary>
	/// レスポンスが返す情報
	/// </summary>
	public class openGachaMailResponse : ApiStructBase
	{
		
		/// <summary>
		/// オープンしたメール
		/// </summary>
		public MailData mail_data;

	}

	public class openGachaMail : ApiRequestBase
	{
		public delegate void DelegateOpenGachaMail(openGachaMailResponse res, ErrorClass error);
		DelegateOpenGachaMail del_success;

		protected string requestPath = "gift/open_gacha_mail";

		public openGachaMail(openGachaMailRequest req, DelegateOpenGachaMail func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
		{

			param = GetJobParam;

			param.addPostParam("session_id", req.session_id);
			param.addPostParam("gift_id", req.gift_id);

			// Key and IV are captured once here; a request built earlier keeps the values current
			// at its construction.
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
            openGachaMailResponse res= this.ParseResponse<openGachaMailResponse>(json);
            res.update();       
            // Invoked without a null check, so the func passed to the constructor must not be
            // null.
            del_success(res, error); //成功したらレスポンスを渡して呼び出す。			
        }

		public override ApiStructBase GetResponse() {

			return this.ParseResponse<openGachaMailResponse> (json);
		}


    }


}
