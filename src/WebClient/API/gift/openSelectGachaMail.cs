/*
 * Opens a gacha mail with a chosen character through gift/open_select_gacha_mail: session ID, gift
 * ID and character ID are posted, and the reply is parsed into an openSelectGachaMailResponse
 * carrying the opened mail. openSelectGachaMailRequest is a plain holder; the openSelectGachaMail
 * constructor copies its fields into POST parameters, sets the encryption key and IV and stores
 * the callback, which Success calls after the base handling, parsing and update().
 */
using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace WebClient.API.gift
{
    /// <summary>
	/// リクエスト送る情報
	/// </summary>
	public class openSelectGachaMailRequest
	{
		/// <summary>
		/// セッションID
		/// </summary>
		public string session_id;
		/// <summary>
		/// ギフトID
		/// </summary>
		public int gift_id;
		/// <summary>
		/// 選んだキャラID
		/// </summary>
		public int character_id;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="session_id">セッションID</param>
		/// <param name="gift_id">ギフトID</param>
		/// <param name="character_id">選んだキャラID</param>
		public openSelectGachaMailRequest(string session_id, int gift_id, int character_id)
		{
			this.session_id = session_id;
			this.gift_id = gift_id;
			// No checks: any int, including zero or negative, is stored as given.
			this.character_id = character_id;
		}

	}

	
	/// <summary>
	/// レスポンスが返す情報
	/// </summary>
	public class openSelectGachaMailResponse : ApiStructBase
	{
		
		/// <summary>
		/// オープンしたメール
		/// </summary>
		public MailData mail_data;

	}

	public class openSelectGachaMail : ApiRequestBase
	{
		public delegate void DelegateOpenSelectGachaMail(openSelectGachaMailResponse res, ErrorClass error);
		DelegateOpenSelectGachaMail del_success;

		protected string requestPath = "gift/open_select_gacha_mail";

		public openSelectGachaMail(openSelectGachaMailRequest req, DelegateOpenSelectGachaMail func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
		{

			param = GetJobParam;

			param.addPostParam("session_id", req.session_id);
			param.addPostParam("gift_id", req.gift_id);
			// The chosen character is the one parameter that sets this call apart from
			// open_gacha_mail.
			param.addPostParam("character_id", req.character_id);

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
			// base.Success runs first so its handling of the reply precedes parsing the inherited
			// json.
			base.Success(www_);			//親クラスのSuccessを呼び出す
            openSelectGachaMailResponse res= this.ParseResponse<openSelectGachaMailResponse>(json);
            res.update();       
            del_success(res, error); //成功したらレスポンスを渡して呼び出す。			
        }

		public override ApiStructBase GetResponse() {

			// Parses without update() or the callback.
			return this.ParseResponse<openSelectGachaMailResponse> (json);
		}


    }


}
