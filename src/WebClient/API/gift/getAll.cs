using System.Collections.Generic;
using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace WebClient.API.gift
{
    /// <summary>
	/// リクエスト送る情報
	/// </summary>
	public class getAllRequest
	{
		/// <summary>
		/// セッションID
		/// </summary>
		public string session_id;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="session_id">セッションID</param>
		public getAllRequest(string session_id)
		{
			// Stored as given.
			this.session_id = session_id;
		}

	}

	
	/// <summary>
	/// レスポンスが返す情報
	/// </summary>
	public class getAllResponse : ApiStructBase
	{
		
		/// <summary>
		/// プレゼントアイテム情報
		/// </summary>
		public List<ItemInfo> item_info;
		/// <summary>
		/// メモリア
		/// </summary>
		public List<EquipIntPair> memoria_info;
		/// <summary>
		/// 召喚
		/// </summary>
		public List<SummonData> summon_info;

	}

	/// <summary>
	/// Request wrapper for gift/get_all. The response splits presents into item, memoria and summon
	/// lists.
	/// </summary>
	public class getAll : ApiRequestBase
	{
		/// <summary>
		/// error is passed on success as well.
		/// </summary>
		public delegate void DelegateGetAll(getAllResponse res, ErrorClass error);
		DelegateGetAll del_success;

		/// <summary>
		/// A relative path under the base URL.
		/// </summary>
		protected string requestPath = "gift/get_all";

		public getAll(getAllRequest req, DelegateGetAll func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
		{

			// Must precede the addPostParam calls.
			param = GetJobParam;

			param.addPostParam("session_id", req.session_id);

			// The key and IV are captured when the request is built.
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

			// Only used from Success.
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
            getAllResponse res= this.ParseResponse<getAllResponse>(json);
            // update runs before the handler reads the three lists.
            res.update();       
            // func is called unchecked.
            del_success(res, error); //成功したらレスポンスを渡して呼び出す。			
        }

		/// <summary>
		/// Synchronous path: no update and no callback.
		/// </summary>
		public override ApiStructBase GetResponse() {

			return this.ParseResponse<getAllResponse> (json);
		}


    }


}
