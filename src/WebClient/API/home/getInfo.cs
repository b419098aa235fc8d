using System.Collections.Generic;
using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace WebClient.API.home
{
    /// <summary>
	/// リクエスト送る情報
	/// </summary>
	public class getInfoRequest
	{
		/// <summary>
		/// セッションID
		/// </summary>
		public string session_id;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="session_id">セッションID</param>
		public getInfoRequest(string session_id)
		{
			// Stored as given.
			this.session_id = session_id;
		}

	}

	
	/// <summary>
	/// レスポンスが返す情報
	/// </summary>
	public class getInfoResponse : ApiStructBase
	{
		
		/// <summary>
		/// オープンリスト
		/// 00:チュートリアルイベントオープン
		/// 01:オープン炎の祭典イベント
		/// 02: フリガチャ
		/// </summary>
		public List<int> open_list;
		/// <summary>
		/// 1:見れる
		/// </summary>
		public int play_adv_flag;
		/// <summary>
		/// バナーリスト
		/// </summary>
		public List<BannerInfo> banner_list;
		/// <summary>
		/// デモ再生リスト（記録された品名ID）
		/// </summary>
		public List<DemoData> demo_list;
	}

	/// <summary>
	/// Request wrapper for home/get_info. It returns the open list, the adv flag, banners and the
	/// demo list.
	/// </summary>
	public class getInfo : ApiRequestBase
	{
		/// <summary>
		/// The handler receives error on success too.
		/// </summary>
		public delegate void DelegateGetInfo(getInfoResponse res, ErrorClass error);
		DelegateGetInfo del_success;

		/// <summary>
		/// A relative path appended by the base class.
		/// </summary>
		protected string requestPath = "home/get_info";

		public getInfo(getInfoRequest req, DelegateGetInfo func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
		{

			// Must precede adding session_id.
			param = GetJobParam;

			param.addPostParam("session_id", req.session_id);

			// The key and IV are captured at construction.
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
			// Runs first so json is ready.
			base.Success(www_);			//親クラスのSuccessを呼び出す
            getInfoResponse res= this.ParseResponse<getInfoResponse>(json);
            // update runs before the handler.
            res.update();       
            // func is called without a null check.
            del_success(res, error); //成功したらレスポンスを渡して呼び出す。			
        }

		/// <summary>
		/// Synchronous path: no update and no callback.
		/// </summary>
		public override ApiStructBase GetResponse() {

			return this.ParseResponse<getInfoResponse> (json);
		}


    }


}
