/*
 * Fetches the arena defense party for a session: three PartyUnitData lists plus a summon_id.
 * getDefensePartyAPI.Request wraps the session id in getDefensePartyRequest. The getDefenseParty
 * job posts only session_id to arena/get_defense_party and, once the server answers, parses json
 * into getDefensePartyResponse, calls update() and calls back with it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WebClient.API.arena
{
	public class getDefensePartyRequest
	{
		public string session_id;
		public getDefensePartyRequest(string session_id)
		{
			this.session_id = session_id;
		}
	}

	/// <summary>
	/// Has the same three party lists as getAttackPartyResponse, so attack and defense parties can
	/// be read the same way; only this response adds the integer summon_id.
	/// </summary>
	public class getDefensePartyResponse : WebClient.Struct.ApiStructBase
	{
		public int result;
		public List<WebClient.Struct.PartyUnitData> party_data;
		public List<WebClient.Struct.PartyUnitData> party_data2;
		public List<WebClient.Struct.PartyUnitData> party_data3;
		public int summon_id;
	}


	public class getDefenseParty : ApiRequestBase
	{
		public delegate void DelegateGetDefenseParty(getDefensePartyResponse res, ErrorClass error);
		private DelegateGetDefenseParty del_success;

		protected string requestPath = "arena/get_defense_party";

		/// <summary>
		/// failure and time_out go straight to the base constructor, while func is kept in
		/// del_success for Success to call.
		/// </summary>
		public getDefenseParty(getDefensePartyRequest req, DelegateGetDefenseParty func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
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
			getDefensePartyResponse res = ParseResponse<getDefensePartyResponse>(json);
			res.update();
			del_success(res, error);
		}
		public override WebClient.Struct.ApiStructBase GetResponse()
		{
			return ParseResponse<getDefensePartyResponse>(json);
		}
	}

	public class getDefensePartyAPI : AppAPIRequest<getDefensePartyResponse>
	{
		public getDefensePartyAPI() : base() {}

		public void Request(string session_id)
		{
			base.Request<getDefenseParty>(new getDefenseParty(new getDefensePartyRequest(session_id), Success, Failure, TimeOut));
		}
	}
}
