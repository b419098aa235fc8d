/*
 * Fetches the character list. getCharacterListAPI.Request takes a session ID and a string sent
 * under the key "character_id", wraps them in getCharacterListRequest, and passes a
 * getCharacterList job to the inherited Request. The job adds both values as POST parameters and
 * sets the encryption key and vector from the global user parameters. Success parses the reply
 * into getCharacterListResponse, whose character_data is a list of CharacterListData, calls
 * update, and passes it with the error to the callback.
 */
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;

namespace WebClient.API.character
{
	/// <summary>
	/// キャラクター一覧取得 リクエストAPIデータ構造(JSON)
	/// </summary>
	public class getCharacterListRequest
	{
		/// <summary>
		/// ユーザ毎に払い出されるセッションID
		/// </summary>
		public string session_id;

		/// <summary>
		/// 0:全員 1:お気に入り
		/// </summary>
		public string character_id;

		public getCharacterListRequest( string session_id , string character_id )
		{
			this.session_id = session_id;
			this.character_id = character_id;
		}
	}



	/// <summary>
	/// キャラクター一覧取得 レスポンスAPIデータ構造(JSON)
	/// </summary>
	public class getCharacterListResponse : ApiStructBase
	{
		/// <summary>
		/// API結果
		/// </summary>
		public int result;

		/// <summary>
		/// キャラクター一覧データ
		/// </summary>
		public List<CharacterListData> character_data;

	}



	/// <summary>
	/// キャラクター一覧取得 WebRequest送信
	/// </summary>
	public class getCharacterList : ApiRequestBase
	{
		/// <summary> 
		/// ここは固定なので変更しないでください。
		/// </summary>
		protected string requestPath = "character/get_character_list";
		public override string Path { get { return requestPath; } }

		/// <summary>
		/// レスポンスを通知するデリゲート
		/// </summary>
		private DelegateGetCharacterList del_success;

		public delegate void DelegateGetCharacterList( getCharacterListResponse res , ErrorClass error );

		/// <summary>
		/// キャラクター一覧取得
		/// </summary>
		public getCharacterList( getCharacterListRequest req, DelegateGetCharacterList func, DelegateFailure failure , DelegateTimeOut time_out ) : base(failure,time_out)
		{
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id );
			// The value is posted as the given string under "character_id"; this code defines no
			// constants for it and does not check it.
			param.addPostParam("character_id", req.character_id );

			// アプリ起動時に保存した暗号化/複合化用のキーとベクトルを設定する
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			// The key and vector are read when the job is built, so GameSystem.instance and its
			// user_param must already be set up; a null in that chain throws here.
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
			this.del_success = func;
		}

		public override void Success(WWW www_)
		{
			base.Success(www_);

			// base.Success runs first, so json and error are read only after it returns.
			getCharacterListResponse res = ParseResponse<getCharacterListResponse>( json );

			res.update();

			del_success( res, error );
		}

		public override ApiStructBase GetResponse()
		{
			return ParseResponse<getCharacterListResponse>( json );
		}
	}



	/// <summary>
	/// キャラクター一覧取得
	/// </summary>
	public class getCharacterListAPI : AppAPIRequest<WebClient.API.character.getCharacterListResponse>
	{

		/// <summary>
		/// キャラクター一覧取得呼び出し
		/// </summary>
		public void Request( string session_id , string character_id)
		{
			// The inherited Success, Failure and TimeOut are passed as method groups, so the reply
			// and any failure or timeout come back into this wrapper's base class.
			Request<getCharacterList>( new getCharacterList( new getCharacterListRequest(session_id,character_id) , Success, Failure , TimeOut ) );
		}

	}

}
