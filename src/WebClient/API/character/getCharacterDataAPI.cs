/*
 * Fetches detail data for characters. getCharacterDataAPI.Request takes a session ID and a
 * character ID, both strings, wraps them in getCharacterDataRequest, and passes a getCharacterData
 * job to the inherited Request. The job sends both values as POST parameters, encrypted with the
 * key and vector from the global user parameters. Success parses the reply into
 * getCharacterDataResponse, whose character_data is a list of CharacterData, calls update, and
 * passes it with the error to the callback.
 */
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;

namespace WebClient.API.character
{
	/// <summary>
	/// キャラクター詳細取得 リクエストAPIデータ構造(JSON)
	/// </summary>
	public class getCharacterDataRequest
	{
		/// <summary>
		/// ユーザ毎に払い出されるセッションID
		/// </summary>
		public string session_id;

		/// <summary>
		/// キャラクターID
		/// </summary>
		public string character_id;

		/// <summary>
		/// character_id is a string here, unlike the int used by the episode list request, and is
		/// stored without any check.
		/// </summary>
		public getCharacterDataRequest( string session_id , string character_id )
		{
			this.session_id = session_id;
			this.character_id = character_id;
		}
	}



	/// <summary>
	/// キャラクター詳細取得 レスポンスAPIデータ構造(JSON)
	/// </summary>
	public class getCharacterDataResponse : ApiStructBase
	{
		/// <summary>
		/// API結果
		/// </summary>
		public int result;

		/// <summary>
		/// キャラクター詳細データ
		/// </summary>
		public List<CharacterData> character_data;

	}



	/// <summary>
	/// キャラクター詳細取得 WebRequest送信
	/// </summary>
	public class getCharacterData : ApiRequestBase
	{
		/// <summary> 
		/// ここは固定なので変更しないでください。
		/// </summary>
		protected string requestPath = "character/get_character_data";
		public override string Path { get { return requestPath; } }

		/// <summary>
		/// レスポンスを通知するデリゲート
		/// </summary>
		private DelegateGetCharacterData del_success;

		public delegate void DelegateGetCharacterData( getCharacterDataResponse res , ErrorClass error );

		/// <summary>
		/// キャラクター詳細取得
		/// </summary>
		public getCharacterData( getCharacterDataRequest req, DelegateGetCharacterData func, DelegateFailure failure , DelegateTimeOut time_out ) : base(failure,time_out)
		{
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id );
			// The string is posted unchanged under "character_id"; nothing here converts it or
			// checks its format.
			param.addPostParam("character_id", req.character_id );

			// アプリ起動時に保存した暗号化/複合化用のキーとベクトルを設定する
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
			this.del_success = func;
		}

		public override void Success(WWW www_)
		{
			base.Success(www_);

			// The reply is parsed only after base.Success returns; the list may hold more than one
			// CharacterData even though only one ID is sent.
			getCharacterDataResponse res = ParseResponse<getCharacterDataResponse>( json );

			res.update();

			del_success( res, error );
		}

		public override ApiStructBase GetResponse()
		{
			// Returns a fresh parse of json on each call, without the update step Success applies.
			return ParseResponse<getCharacterDataResponse>( json );
		}
	}



	/// <summary>
	/// キャラクター詳細取得
	/// </summary>
	public class getCharacterDataAPI : AppAPIRequest<WebClient.API.character.getCharacterDataResponse>
	{

		/// <summary>
		/// キャラクター詳細取得呼び出し
		/// </summary>
		public void Request( string session_id , string character_id)
		{
			Request<getCharacterData>( new getCharacterData( new getCharacterDataRequest(session_id,character_id) , Success, Failure , TimeOut ) );
		}

	}

}
