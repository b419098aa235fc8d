/*
 * Fetches the arena attack party for a session. The response carries a result code and three
 * PartyUnitData lists: party_data, party_data2 and party_data3. getAttackPartyAPI.Request wraps
 * the session id in getAttackPartyRequest, and the getAttackParty job posts only session_id to
 * arena/get_attack_party. On success the parsed response is updated and handed to the stored
 * callback together with the inherited error.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WebClient.API.arena
{
	public class getAttackPartyRequest
	{
		public string session_id;
		public getAttackPartyRequest(string session_id)
		{
			this.session_id = session_id;
		}
	}

	/// <summary>
	/// Nothing in this file checks that the three lists are present or of any length, so code that
	/// reads them should handle null or empty lists.
	/// </summary>
	public class getAttackPartyResponse : WebClient.Struct.ApiStructBase
	{
		public int result;
		public List<WebClient.Struct.PartyUnitData> party_data;
		public List<WebClient.Struct.PartyUnitData> party_data2;
		public List<WebClient.Struct.PartyUnitData> party_data3;
	}


	public class getAttackParty : ApiRequestBase
	{
		public delegate void DelegateGetAttackParty(getAttackPartyResponse res, ErrorClass error);
		private DelegateGetAttackParty del_success;

		protected string requestPath = "arena/get_attack_party";

		public getAttackParty(getAttackPartyRequest req, DelegateGetAttackParty func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
		{
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id);
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
			del_success = func;
		}

		public override string Path
		{
			get
			{
				return requestPath;
			}
		}

		public override void Success (WWW www_)
		{
			base.Success (www_);
			getAttackPartyResponse res = ParseResponse<getAttackPartyResponse>(json);
			res.update();
			del_success(res, error);
		}
		public override WebClient.Struct.ApiStructBase GetResponse()
		{
			return ParseResponse<getAttackPartyResponse>(json);
		}
	}

	public class getAttackPartyAPI : AppAPIRequest<getAttackPartyResponse>
	{
		public getAttackPartyAPI() : base() {}

		public void Request(string session_id)
		{
			base.Request<getAttackParty>(new getAttackParty(new getAttackPartyRequest(session_id), Success, Failure, TimeOut));
		}
	}
}
