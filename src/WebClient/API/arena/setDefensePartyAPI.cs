/*
 * Saves the player's arena defense party and the summon used while defending.
 * setDefensePartyAPI.Request takes a session ID, a character ID and a weapon ID for each of slots
 * 1 to 4, and a summon ID. It packs them into setDefensePartyRequest and builds a setDefenseParty
 * job. The job adds ten POST parameters and sets the encryption key and vector from the global
 * user parameters. The reply holds only a result code; Success parses it, calls update, and passes
 * it with the error to the callback.
 */
using UnityEngine;
using WebClient.Struct;

namespace WebClient.API.arena
{
	/// <summary>
	/// 防衛パーティ保存 リクエストAPIデータ構造(JSON)
	/// </summary>
	public class setDefensePartyRequest
	{
		/// <summary>
		/// ユーザ毎に払い出されるセッションID
		/// </summary>
		public string session_id;

		/// <summary>
		/// パーティキャラ1キャラID
		/// </summary>
		public long party1_cos;

		/// <summary>
		/// パーティキャラ1ウエポンID
		/// </summary>
		public long party1_weapon;

		/// <summary>
		/// パーティキャラ2キャラID
		/// </summary>
		public long party2_cos;

		/// <summary>
		/// パーティキャラ2ウエポンID
		/// </summary>
		public long party2_weapon;

		/// <summary>
		/// パーティキャラ3キャラID
		/// </summary>
		public long party3_cos;

		/// <summary>
		/// パーティキャラ3ウエポンID
		/// </summary>
		public long party3_weapon;

		/// <summary>
		/// パーティキャラ4キャラID
		/// </summary>
		public long party4_cos;

		/// <summary>
		/// パーティキャラ4ウエポンID
		/// </summary>
		public long party4_weapon;

		/// <summary>
		/// 防衛召喚ID
		/// </summary>
		public int summon_id;

		/// <summary>
		/// The eight slot IDs are long and positional, character ID before weapon ID per slot, with
		/// summon_id last as an int; swapping two long arguments is not caught by the compiler.
		/// </summary>
		public setDefensePartyRequest( string session_id , long party1_cos , long party1_weapon , long party2_cos , long party2_weapon , long party3_cos , long party3_weapon , long party4_cos , long party4_weapon , int summon_id )
		{
			this.session_id = session_id;
			this.party1_cos = party1_cos;
			this.party1_weapon = party1_weapon;
			this.party2_cos = party2_cos;
			this.party2_weapon = party2_weapon;
			this.party3_cos = party3_cos;
			this.party3_weapon = party3_weapon;
			this.party4_cos = party4_cos;
			this.party4_weapon = party4_weapon;
			this.summon_id = summon_id;
		}
	}



	/// <summary>
	/// 防衛パーティ保存 レスポンスAPIデータ構造(JSON)
	/// </summary>
	public class setDefensePartyResponse : ApiStructBase
	{
		/// <summary>
		/// API結果
		/// </summary>
		public int result;

	}



	/// <summary>
	/// 防衛パーティ保存 WebRequest送信
	/// </summary>
	public class setDefenseParty : ApiRequestBase
	{
		/// <summary> 
		/// ここは固定なので変更しないでください。
		/// </summary>
		protected string requestPath = "arena/set_defense_party";
		public override string Path { get { return requestPath; } }

		/// <summary>
		/// レスポンスを通知するデリゲート
		/// </summary>
		private DelegateSetDefenseParty del_success;

		public delegate void DelegateSetDefenseParty( setDefensePartyResponse res , ErrorClass error );

		/// <summary>
		/// 防衛パーティ保存
		/// </summary>
		public setDefenseParty( setDefensePartyRequest req, DelegateSetDefenseParty func, DelegateFailure failure , DelegateTimeOut time_out ) : base(failure,time_out)
		{
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id );
			// Slot N goes out as "partyN_cos" and "partyN_weapon", the same keys the attack party
			// request uses; only the path and the extra summon_id differ.
			param.addPostParam("party1_cos", req.party1_cos );
			param.addPostParam("party1_weapon", req.party1_weapon );
			param.addPostParam("party2_cos", req.party2_cos );
			param.addPostParam("party2_weapon", req.party2_weapon );
			param.addPostParam("party3_cos", req.party3_cos );
			param.addPostParam("party3_weapon", req.party3_weapon );
			param.addPostParam("party4_cos", req.party4_cos );
			param.addPostParam("party4_weapon", req.party4_weapon );
			// summon_id is the one int among the party parameters and is sent after slot 4.
			param.addPostParam("summon_id", req.summon_id );

			// アプリ起動時に保存した暗号化/複合化用のキーとベクトルを設定する
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
			this.del_success = func;
		}

		public override void Success(WWW www_)
		{
			// base.Success runs before json is parsed, so json and error are read only after it
			// returns.
			base.Success(www_);

			setDefensePartyResponse res = ParseResponse<setDefensePartyResponse>( json );

			res.update();

			del_success( res, error );
		}

		public override ApiStructBase GetResponse()
		{
			return ParseResponse<setDefensePartyResponse>( json );
		}
	}



	/// <summary>
	/// 防衛パーティ保存
	/// </summary>
	public class setDefensePartyAPI : AppAPIRequest<WebClient.API.arena.setDefensePartyResponse>
	{

		/// <summary>
		/// 防衛パーティ保存呼び出し
		/// </summary>
		public void Request( string session_id , long party1_cos , long party1_weapon , long party2_cos , long party2_weapon , long party3_cos , long party3_weapon , long party4_cos , long party4_weapon , int summon_id)
		{
			// The wrapper's inherited Success, Failure and TimeOut are passed as method groups, so
			// the reply and any failure or timeout are routed back into this wrapper's base class.
			Request<setDefenseParty>( new setDefenseParty( new setDefensePartyRequest(session_id,party1_cos,party1_weapon,party2_cos,party2_weapon,party3_cos,party3_weapon,party4_cos,party4_weapon,summon_id) , Success, Failure , TimeOut ) );
		}

	}

}
