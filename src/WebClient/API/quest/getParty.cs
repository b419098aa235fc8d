using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using WebClient.Struct;
using WebClient.Crypto;
using UnityEngine;

namespace WebClient.API.quest
{
	/// <summary>
	/// Get party response
	/// </summary>
	public class getPartyResponse : ApiStructBase
	{
		/// <summary>
		/// Field values are filled by ParseResponse&lt;getPartyResponse&gt; from the decoded json;
		/// update() runs on them before the callback sees them.
		/// </summary>
		public int result;
		public List<PartyUnitData> party_data;
		public List<PartyUnitData> party_data2;
		public List<PartyUnitData> party_data3;
		public List<PartyPresetData> party_preset_data;
		public int last_preset_num;
	}

	/// <summary>
	/// Get party
	/// </summary>
	public class getParty  : ApiRequestBase
	{
		/// <summary>
		/// The server path is fixed per class; Path only returns this field.
		/// </summary>
		protected string requestPath = "quest/get_party";
		/// <summary>
		/// Gets the path of this api.
		/// </summary>
		/// <value>The path.</value>
		public override string Path{get { return requestPath; }}
		/// <summary>
		/// Raises the success event.
		/// </summary>
		/// <param name="www_">The finished request.</param>
		public override void Success(WWW www_)
		{
			// The base handler runs first, because json and error are inherited state read right
			// after it.
			base.Success(www_);

			getPartyResponse res = ParseResponse<getPartyResponse>(json);
			res.update();
			// The same error value goes to the callback next to the parsed response, so callers
			// check both.
			del_success(res,error);
		}

		/// <summary>
		/// Delegate of onSuccess
		/// </summary>
		public delegate void DelegateGetParty(getPartyResponse res, ErrorClass error);
		DelegateGetParty del_success;
		/// <summary>
		/// Constructor of API
		/// </summary>
		/// <param name="req">Request param</param>
		/// <param name="func">Call back of success event</param>
		/// <param name="failure">Call back of failure event</param>
		/// <param name="time_out">Call back of timeout event</param>
		public getParty( getPartyRequest req, DelegateGetParty func, DelegateFailure failure, DelegateTimeOut time_out ) : base(failure,time_out) 
		{
			// The POST keys below are the names the server receives; renaming one changes the
			// request.
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id);
			param.addPostParam("mission_id", req.mission_id);
	
			// Key and IV are read once, at construction, so a request built before the session key
			// changes keeps the old pair.
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI  = GameSystem.instance.data_system.user_param.api_vi;
			del_success = func;
		}
		
		/// <summary>
		/// This parses json again into a new object and does not call update(), unlike Success.
		/// </summary>
		public override ApiStructBase GetResponse()
		{
			return ParseResponse<getPartyResponse>(json);
		}
	}

	/// <summary>
	/// Task of Get party API
	/// </summary>
	public class getPartyAPI : AppAPIRequest<getPartyResponse>
	{
		/// <summary>
		/// Builds the request and wires the inherited Success, Failure and TimeOut handlers as
		/// callbacks.
		/// </summary>
		public void Request(string session_id, int mission_id)
		{
			Request(new getParty(
				new getPartyRequest(session_id, mission_id),
				Success,
				Failure,
				TimeOut
				));
		}
	}
}
