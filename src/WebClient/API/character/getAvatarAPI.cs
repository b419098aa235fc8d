using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;

namespace WebClient.API.character
{
	/// <summary>
	/// アバター情報取得 リクエストAPIデータ構造(JSON)
	/// </summary>
	public class getAvatarRequest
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
		/// The avatar request carries the session and an int character ID.
		/// </summary>
		public getAvatarRequest( string session_id , int character_id )
		{
			this.session_id = session_id;
			this.character_id = character_id;
		}
	}



	/// <summary>
	/// アバター情報取得 レスポンスAPIデータ構造(JSON)
	/// </summary>
	public class getAvatarResponse : ApiStructBase
	{
		/// <summary>
		/// API結果
		/// </summary>
		public int result;

		/// <summary>
		/// アバターアクセサリリスト
		/// </summary>
		public List<int> accesary_list;

		/// <summary>
		/// アバターコスチュームリスト
		/// </summary>
		public List<int> costume_list;

	}
}
