using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;

namespace WebClient.API.boost
{
	/// <summary>
	/// ブースト一覧取得 リクエストAPIデータ構造(JSON)
	/// </summary>
	public class getListRequest
	{
		/// <summary>
		/// ユーザ毎に払い出されるセッションID
		/// </summary>
		public string session_id;

		/// <summary>
		/// 0:全て 1:お気に入り 2:属性 3:獲得ステータス 4:スキル
		/// </summary>
		public int type;

		public getListRequest( string session_id , int type )
		{
			this.session_id = session_id;
			this.type = type;
		}
	}



	/// <summary>
	/// ブースト一覧取得 レスポンスAPIデータ構造(JSON)
	/// </summary>
	public class getListResponse : ApiStructBase
	{
		/// <summary>
		/// API結果
		/// </summary>
		public int result;

		/// <summary>
		/// ブーストデータ
		/// </summary>
		public List<BoostData> data;

	}



	/// <summary>
	/// ブースト一覧取得 WebRequest送信
	/// </summary>
	public class getList : ApiRequestBase
	{
		/// <summary> 
		/// ここは固定なので変更しないでください。
		/// </summary>
		protected string requestPath = "boost/get_list";
		public override string Path { get { return requestPath; } }

		/// <summary>
		/// レスポンスを通知するデリゲート
		/// </summary>
		private DelegateGetList del_success;

		public delegate void DelegateGetList( getListResponse res , ErrorClass error );

		/// <summary>
		/// 一覧の種別 (getListRequest.type)
		/// </summary>
		public enum BoostListType
		{
			All = 0,	//!< 全て
		}

		/// <summary>
		/// ブースト一覧取得
		/// </summary>
		public getList( getListRequest req, DelegateGetList func, DelegateFailure failure , DelegateTimeOut time_out ) : base(failure,time_out)
		{
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id );
			// type picks the list filter, with 0 for all, 1 for favorites, 2 for attribute, 3 for
			// acquired status and 4 for skill.
			param.addPostParam("type", req.type );

			// アプリ起動時に保存した暗号化/複合化用のキーとベクトルを設定する
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			// The key and vector saved at startup must be set before sending.
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
			this.del_success = func;
		}

		public override void Success(WWW www_)
		{
			// The base handler fills json and error first.
			base.Success(www_);

			getListResponse res = ParseResponse<getListResponse>( json );

			// update runs before the callback.
			res.update();

			// The callback gets the error along with data, so it has to check the error.
			del_success( res, error );
		}

		public override ApiStructBase GetResponse()
		{
			// This reparses json without calling update.
			return ParseResponse<getListResponse>( json );
		}
	}



	/// <summary>
	/// ブースト一覧取得
	/// </summary>
	public class getListAPI : AppAPIRequest<WebClient.API.boost.getListResponse>
	{

		/// <summary>
		/// ブースト一覧取得呼び出し
		/// </summary>
		public void Request( string session_id , int type)
		{
			// The shared success, failure and timeout handlers are passed in here.
			Request<getList>( new getList( new getListRequest(session_id,type) , Success, Failure , TimeOut ) );
		}

	}

}
