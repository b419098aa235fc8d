/*
 * Fetches the episode list for a single character. getEpisodeListAPI.Request takes a session ID
 * and an int character ID, wraps them in getEpisodeListRequest, and passes a getEpisodeList job to
 * the inherited Request. The job sends both values as POST parameters with the key and vector from
 * the global user parameters. Success parses the reply into getEpisodeListResponse, whose episodes
 * is a list of EpisodeAndStillData, calls update on it, and passes it with the error to the
 * callback.
 */
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;

namespace WebClient.API.character
{
	/// <summary>
	/// エピソード一覧取得 リクエストAPIデータ構造(JSON)
	/// </summary>
	public class getEpisodeListRequest
	{
		/// <summary>
		/// ユーザ毎に払い出されるセッションID
		/// </summary>
		public string session_id;

		/// <summary>
		/// キャラクターID
		/// </summary>
		public int character_id;

		/// <summary>
		/// character_id is an int here, while the character data request takes it as a string; both
		/// values are stored without a check.
		/// </summary>
		public getEpisodeListRequest( string session_id , int character_id )
		{
			this.session_id = session_id;
			this.character_id = character_id;
		}
	}



	/// <summary>
	/// エピソード一覧取得 レスポンスAPIデータ構造(JSON)
	/// </summary>
	public class getEpisodeListResponse : ApiStructBase
	{
		/// <summary>
		/// API結果
		/// </summary>
		public int result;

		/// <summary>
		/// エピソード一覧データ
		/// </summary>
		public List<EpisodeAndStillData> episodes;

	}



	/// <summary>
	/// エピソード一覧取得 WebRequest送信
	/// </summary>
	public class getEpisodeList : ApiRequestBase
	{
		/// <summary> 
		/// ここは固定なので変更しないでください。
		/// </summary>
		protected string requestPath = "character/get_episode_list";
		public override string Path { get { return requestPath; } }

		/// <summary>
		/// レスポンスを通知するデリゲート
		/// </summary>
		private DelegateGetEpisodeList del_success;

		public delegate void DelegateGetEpisodeList( getEpisodeListResponse res , ErrorClass error );

		/// <summary>
		/// エピソード一覧取得
		/// </summary>
		public getEpisodeList( getEpisodeListRequest req, DelegateGetEpisodeList func, DelegateFailure failure , DelegateTimeOut time_out ) : base(failure,time_out)
		{
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id );
			// Posted as an int under "character_id", the same key the character data and list
			// requests use.
			param.addPostParam("character_id", req.character_id );

			// アプリ起動時に保存した暗号化/複合化用のキーとベクトルを設定する
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
			this.del_success = func;
		}

		public override void Success(WWW www_)
		{
			base.Success(www_);

			getEpisodeListResponse res = ParseResponse<getEpisodeListResponse>( json );

			res.update();

			// del_success is called without a null check, so the func given to the constructor
			// must not be null.
			del_success( res, error );
		}

		public override ApiStructBase GetResponse()
		{
			// Parses json again on each call and returns a new object that has not had update
			// called on it.
			return ParseResponse<getEpisodeListResponse>( json );
		}
	}



	/// <summary>
	/// エピソード一覧取得
	/// </summary>
	public class getEpisodeListAPI : AppAPIRequest<WebClient.API.character.getEpisodeListResponse>
	{

		/// <summary>
		/// エピソード一覧取得呼び出し
		/// </summary>
		public void Request( string session_id , int character_id)
		{
			Request<getEpisodeList>( new getEpisodeList( new getEpisodeListRequest(session_id,character_id) , Success, Failure , TimeOut ) );
		}

	}

}
