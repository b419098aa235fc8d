/*
 * Fetches the gift list from gift/get_list for a session and parses the reply into a
 * getListResponse holding the gift entries. getListRequest carries the session ID; the getList
 * constructor posts it, sets the encryption key and IV from the user parameters and keeps the
 * callback that Success calls with the parsed, updated response.
 */
using System.Collections.Generic;
using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace WebClient.API.gift
{
    /// <summary>
	/// リクエスト送る情報
	/// </summary>
	public class getListRequest
	{
		/// <summary>
		/// セッションID
		/// </summary>
		public string session_id;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="session_id">セッションID</param>
		public getListRequest(string session_id)
		{
			this.session_id = session_id;
		}

	}

	
	/// <summary>
	/// レスポンスが返す情報
	/// </summary>
	public class getListResponse : ApiStructBase
	{
		
		/// <summary>
		/// プレゼント一覧
		/// </summary>
		public List<GiftData> gift_data;

	}

	/// <summary>
	/// Shares its class names with the gatsha getList types; the namespace decides which one a
	/// caller gets.
	/// </summary>
	public class getList : ApiRequestBase
	{
		public delegate void DelegateGetList(getListResponse res, ErrorClass error);
		DelegateGetList del_success;

		protected string requestPath = "gift/get_list";

		public getList(getListRequest req, DelegateGetList func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
		{

			param = GetJobParam;

			param.addPostParam("session_id", req.session_id);

			// GameSystem.instance must already be set when this request is built, as it is
			// dereferenced here.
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
            getListResponse res= this.ParseResponse<getListResponse>(json);
            res.update();       
            del_success(res, error); //成功したらレスポンスを渡して呼び出す。			
        }

		public override ApiStructBase GetResponse() {

			// Parses only, with no update() call.
			return this.ParseResponse<getListResponse> (json);
		}


    }


}
