using System;
using System.Security.Cryptography;
using WebClient.Struct;
using WebClient.Crypto;
using UnityEngine;

namespace WebClient.API.quest
{
	/// <summary>
	/// Plain holder for the POST values; the constructor copies them into param.
	/// </summary>
	public class getPartySpeedrunRequest{
		public string session_id;
		public int mission_id;

		public getPartySpeedrunRequest(string session_id, int mission_id){
			this.session_id = session_id;
			this.mission_id = mission_id;
		}
	}

	/// <summary>
	/// Get party speedrun response
	/// </summary>
	public class getPartySpeedrunResponse : ApiStructBase
	{
		/// <summary>
		/// The three speedrun preset slots come as separate fields, not a list, so each is read by
		/// its own name.
		/// </summary>
		public int result;
		public PartyPresetDataSpeedrun party_preset_data;
		public PartyPresetDataSpeedrun party_preset_data2;
		public PartyPresetDataSpeedrun party_preset_data3;
		public int last_preset_num;
	}
		
	/// <summary>
	/// Get party speedrun
	/// </summary>
	public class getPartySpeedrun  : ApiRequestBase
	{
		/// <summary>
		/// The server path is fixed per class; Path only returns this field.
		/// </summary>
		protected string requestPath = "quest/get_party_speedrun";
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

			getPartySpeedrunResponse res = ParseResponse<getPartySpeedrunResponse>(json);
			res.update();
			// The callback gets the updated response together with whatever error the base handler
			// left.
			del_success(res,error);
		}

		/// <summary>
		/// Delegate of onSuccess
		/// </summary>
		public delegate void DelegateGetPartySpeedrun(getPartySpeedrunResponse res, ErrorClass error);
		DelegateGetPartySpeedrun del_success;
		/// <summary>
		/// Constructor of API
		/// </summary>
		/// <param name="req">Request param</param>
		/// <param name="func">Call back of success event</param>
		/// <param name="failure">Call back of failure event</param>
		/// <param name="time_out">Call back of timeout event</param>
		public getPartySpeedrun( getPartySpeedrunRequest req, DelegateGetPartySpeedrun func, DelegateFailure failure, DelegateTimeOut time_out ) : base(failure,time_out) 
		{
			// POST keys must match the server's names; mission_id selects the quest whose speedrun
			// presets are returned.
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id);
			param.addPostParam("mission_id", req.mission_id);
			// Key and IV come from the session at construction time, not when the request is sent.
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI  = GameSystem.instance.data_system.user_param.api_vi;
 			del_success = func;
		}

		/// <summary>
		/// Returns a freshly parsed copy without update(), so it can differ from the object given
		/// to the callback.
		/// </summary>
		public override ApiStructBase GetResponse()
		{
			return ParseResponse<getPartySpeedrunResponse>(json);
		}
	}

	/// <summary>
	/// Task of Get party speedrun API
	/// </summary>
	public class getPartySpeedrunAPI : AppAPIRequest<getPartySpeedrunResponse>
	{
		/// <summary>
		/// Wires the inherited Success, Failure and TimeOut handlers into a new request object.
		/// </summary>
		public void Request(string session_id, int mission_id)
		{
			Request(new getPartySpeedrun(
				new getPartySpeedrunRequest(session_id, mission_id),
				Success,
				Failure,
				TimeOut
			));
		}
	}
	
}
