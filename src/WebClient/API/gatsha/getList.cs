using System.Collections.Generic;
using UnityEngine;
using WebClient;
using WebClient.Struct;
using System.IO;

namespace WebClient.API.gatsha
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
			// The session ID is stored as given; nothing here checks it for null or empty.
			this.session_id = session_id;
		}

	}

	
	/// <summary>
	/// ガチャBOXのリスト
	/// </summary>
	public class getListResponse : ApiStructBase
	{

		/// <summary>
		/// 処理結果ID
		/// 300	: ガチャ復活チャンスBOXが残っています
		/// </summary>
		public int result;
		
		/// <summary>
		/// ガチャBOXのリスト
		/// </summary>
		public List<GatshaListData> gatsha_list;
		
		/// <summary>
		/// ユーザーの所持ガチャ＆ラインナップアイテム情報
		/// </summary>
		public GatshaUserItemList user_item_list;

	}

	/// <summary>
	/// Request wrapper for gatsha/get_list. Only the session ID is posted, and the response parses
	/// into getListResponse.
	/// </summary>
	public class getList : ApiRequestBase
	{
		/// <summary>
		/// Success passes the error field even on success, so a handler should check it rather than
		/// assume it is empty.
		/// </summary>
		public delegate void DelegateGetList(getListResponse res, ErrorClass error);
		DelegateGetList del_success;

		/// <summary>
		/// A relative path; the base class owns the host part, so this must not start with a scheme
		/// or host.
		/// </summary>
		protected string requestPath = "gatsha/get_list";

		public getList(getListRequest req, DelegateGetList func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
		{

			// The job parameters must be taken before any addPostParam call, because each post
			// parameter is added to this object.
			param = GetJobParam;

			param.addPostParam("session_id", req.session_id);

			// The key and IV are read when the request is constructed, so a request built before
			// the user parameters change keeps the old values.
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

			// Stored last; it is only called from Success, never from the constructor.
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
			// Must run first, because json and error, which are read below, are inherited members
			// used right after this call.
			base.Success(www_);			//親クラスのSuccessを呼び出す
            getListResponse res= this.ParseResponse<getListResponse>(json);
            // update runs before the callback, so the handler sees the response after its
            // post-parse step.
            res.update();       
            // The callback is called without a null check, so the constructor needs a non-null
            // func.
            del_success(res, error); //成功したらレスポンスを渡して呼び出す。			
        }

        /// <summary>
        /// Syncronでlib_utilityで呼び出すとき
        /// </summary>
        /// <returns>The syncron string.</returns>
        public override ApiStructBase GetResponse()
        {

            // For the synchronous path: it parses the same json but skips update and the callback,
            // unlike Success.
            return this.ParseResponse<getListResponse> (json);
        }


    }


}
