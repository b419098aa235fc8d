/*
 * Saves the player's four-member arena attack party on the server. setAttackPartyAPI.Request takes
 * a session ID and, for each of slots 1 to 4, a character ID followed by a weapon ID. It packs
 * them into setAttackPartyRequest and builds a setAttackParty job. The job's constructor adds nine
 * POST parameters in slot order and sets the encryption key and vector from the global user
 * parameters. The reply carries only a result code; Success parses it, calls update, and hands it
 * with the error to the callback.
 */
using UnityEngine;
using WebClient.Struct;

namespace WebClient.API.arena
{
	/// <summary>
	/// 攻撃パーティ保存 リクエストAPIデータ構造(JSON)
	/// </summary>
	public class setAttackPartyRequest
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
		/// All eight IDs are long and positional, each character ID before its weapon ID, so a
		/// swapped pair still compiles and call sites must keep this order.
		/// </summary>
		public setAttackPartyRequest( string session_id , long party1_cos , long party1_weapon , long party2_cos , long party2_weapon , long party3_cos , long party3_weapon , long party4_cos , long party4_weapon )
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
		}
	}



	/// <summary>
	/// 攻撃パーティ保存 レスポンスAPIデータ構造(JSON)
	/// </summary>
	public class setAttackPartyResponse : ApiStructBase
	{
		/// <summary>
		/// API結果
		/// </summary>
		public int result;

	}



	/// <summary>
	/// 攻撃パーティ保存 WebRequest送信
	/// </summary>
	public class setAttackParty : ApiRequestBase
	{
		/// <summary> 
		/// ここは固定なので変更しないでください。
		/// </summary>
		protected string requestPath = "arena/set_attack_party";
		public override string Path { get { return requestPath; } }

		/// <summary>
		/// レスポンスを通知するデリゲート
		/// </summary>
		private DelegateSetAttackParty del_success;

		public delegate void DelegateSetAttackParty( setAttackPartyResponse res , ErrorClass error );

		/// <summary>
		/// 攻撃パーティ保存
		/// </summary>
		public setAttackParty( setAttackPartyRequest req, DelegateSetAttackParty func, DelegateFailure failure , DelegateTimeOut time_out ) : base(failure,time_out)
		{
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id );
			// Each slot N sends its character under "partyN_cos" and its weapon under
			// "partyN_weapon". The key strings, not the field names, decide the POST names, so
			// renaming a field leaves its key unchanged.
			param.addPostParam("party1_cos", req.party1_cos );
			param.addPostParam("party1_weapon", req.party1_weapon );
			param.addPostParam("party2_cos", req.party2_cos );
			param.addPostParam("party2_weapon", req.party2_weapon );
			param.addPostParam("party3_cos", req.party3_cos );
			param.addPostParam("party3_weapon", req.party3_weapon );
			param.addPostParam("party4_cos", req.party4_cos );
			param.addPostParam("party4_weapon", req.party4_weapon );

			// アプリ起動時に保存した暗号化/複合化用のキーとベクトルを設定する
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
			this.del_success = func;
		}

		public override void Success(WWW www_)
		{
			base.Success(www_);

			setAttackPartyResponse res = ParseResponse<setAttackPartyResponse>( json );

			res.update();

			// The callback receives the parsed result code together with error; callers get no
			// party data back from this call.
			del_success( res, error );
		}

		public override ApiStructBase GetResponse()
		{
			return ParseResponse<setAttackPartyResponse>( json );
		}
	}



	/// <summary>
	/// 攻撃パーティ保存
	/// </summary>
	public class setAttackPartyAPI : AppAPIRequest<WebClient.API.arena.setAttackPartyResponse>
	{

		/// <summary>
		/// 攻撃パーティ保存呼び出し
		/// </summary>
		public void Request( string session_id , long party1_cos , long party1_weapon , long party2_cos , long party2_weapon , long party3_cos , long party3_weapon , long party4_cos , long party4_weapon)
		{
			// The argument list mirrors the request constructor one to one; for example
			// party2_weapon is the fifth argument in both.
			Request<setAttackParty>( new setAttackParty( new setAttackPartyRequest(session_id,party1_cos,party1_weapon,party2_cos,party2_weapon,party3_cos,party3_weapon,party4_cos,party4_weapon) , Success, Failure , TimeOut ) );
		}

	}

}
