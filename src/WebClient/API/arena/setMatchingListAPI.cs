/*
 * Asks the server to update the arena matching list and returns the resulting list of users.
 * setMatchingListAPI.Request takes a session ID and an update type, wraps them in
 * setMatchingListRequest, and builds a setMatchingList job. The job sends both values as POST
 * parameters, encrypted with the key and vector from the global user parameters. Success parses
 * the reply into setMatchingListResponse, whose match_user_list holds ArenaMatchUser entries,
 * calls update, and passes it with the error to the callback.
 */
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;

namespace WebClient.API.arena
{
	/// <summary>
	/// マッチングリスト更新 リクエストAPIデータ構造(JSON)
	/// </summary>
	public class setMatchingListRequest
	{
		/// <summary>
		/// ユーザ毎に払い出されるセッションID
		/// </summary>
		public string session_id;

		/// <summary>
		/// リスト更新種別
		/// </summary>
		public int update_type;

		/// <summary>
		/// update_type is stored as given; this code defines no named values for it and does not
		/// check its range.
		/// </summary>
		public setMatchingListRequest( string session_id , int update_type )
		{
			this.session_id = session_id;
			this.update_type = update_type;
		}
	}



	/// <summary>
	/// マッチングリスト更新 レスポンスAPIデータ構造(JSON)
	/// </summary>
	public class setMatchingListResponse : ApiStructBase
	{
		/// <summary>
		/// API結果
		/// </summary>
		public int result;

		/// <summary>
		/// マッチングリストユーザデータ
		/// </summary>
		public List<ArenaMatchUser> match_user_list;

	}



	/// <summary>
	/// マッチングリスト更新 WebRequest送信
	/// </summary>
	public class setMatchingList : ApiRequestBase
	{
		/// <summary> 
		/// ここは固定なので変更しないでください。
		/// </summary>
		protected string requestPath = "arena/set_matching_list";
		public override string Path { get { return requestPath; } }

		/// <summary>
		/// レスポンスを通知するデリゲート
		/// </summary>
		private DelegateSetMatchingList del_success;

		public delegate void DelegateSetMatchingList( setMatchingListResponse res , ErrorClass error );

		/// <summary>
		/// マッチングリスト更新
		/// </summary>
		public setMatchingList( setMatchingListRequest req, DelegateSetMatchingList func, DelegateFailure failure , DelegateTimeOut time_out ) : base(failure,time_out)
		{
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id );
			// The update type goes out as an int under "update_type"; how each value is treated is
			// decided only by the server.
			param.addPostParam("update_type", req.update_type );

			// アプリ起動時に保存した暗号化/複合化用のキーとベクトルを設定する
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
			this.del_success = func;
		}

		public override void Success(WWW www_)
		{
			base.Success(www_);

			setMatchingListResponse res = ParseResponse<setMatchingListResponse>( json );

			res.update();

			// The callback gets the parsed response and error together and is called without a
			// null check, so func must not be null.
			del_success( res, error );
		}

		public override ApiStructBase GetResponse()
		{
			return ParseResponse<setMatchingListResponse>( json );
		}
	}



	/// <summary>
	/// マッチングリスト更新
	/// </summary>
	public class setMatchingListAPI : AppAPIRequest<WebClient.API.arena.setMatchingListResponse>
	{

		/// <summary>
		/// マッチングリスト更新呼び出し
		/// </summary>
		public void Request( string session_id , int update_type)
		{
			Request<setMatchingList>( new setMatchingList( new setMatchingListRequest(session_id,update_type) , Success, Failure , TimeOut ) );
		}

	}

}
