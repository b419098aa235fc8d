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
	public class getQuestInfoRequest{
		public string session_id;
		public int mission_id;

		public getQuestInfoRequest(string session_id, int mission_id){
			this.session_id = session_id;
			this.mission_id = mission_id;
		}
	}

	/// <summary>
	/// Get quest info response
	/// </summary>
	public class getQuestInfoResponse : ApiStructBase
	{
		/// <summary>
		/// The whole quest description arrives as one MissionInfo object under the key info.
		/// </summary>
		public WebClient.Struct.MissionInfo info;
	}

	/// <summary>
	/// Get quest info
	/// </summary>
	public class getQuestInfo  : ApiRequestBase
	{
		/// <summary>
		/// The server path is fixed per class; Path only returns this field.
		/// </summary>
		protected string requestPath = "quest/get_quest_info";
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

			getQuestInfoResponse res = ParseResponse<getQuestInfoResponse>(json);
			res.update();
			// The callback receives both the response and the error; neither is checked here.
			del_success(res,error);
		}

		/// <summary>
		/// Delegate of onSuccess
		/// </summary>
		public delegate void DelegateGetQuestInfo(getQuestInfoResponse res, ErrorClass error);
		DelegateGetQuestInfo del_success;
		/// <summary>
		/// Constructor of API
		/// </summary>
		/// <param name="req">Request param</param>
		/// <param name="func">Call back of success event</param>
		/// <param name="failure">Call back of failure event</param>
		/// <param name="time_out">Call back of timeout event</param>
		public getQuestInfo( getQuestInfoRequest req, DelegateGetQuestInfo func, DelegateFailure failure, DelegateTimeOut time_out ) : base(failure,time_out) 
		{
			// POST keys must match the server's names; mission_id picks the quest to describe.
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id);
			param.addPostParam("mission_id", req.mission_id);
	
			// Key and IV come from the session at construction time, not when the request is sent.
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI  = GameSystem.instance.data_system.user_param.api_vi;
			del_success = func;
		}
		
		/// <summary>
		/// Returns a freshly parsed copy without update(), unlike the object passed in Success.
		/// </summary>
		public override ApiStructBase GetResponse()
		{
			return ParseResponse<getQuestInfoResponse>(json);
		}
	}

	/// <summary>
	/// Task of Get quest info API
	/// </summary>
	public class getQuestInfoAPI : AppAPIRequest<getQuestInfoResponse>
	{
		/// <summary>
		/// Wires the inherited Success, Failure and TimeOut handlers into a new request object.
		/// </summary>
		public void Request(string session_id, int mission_id)
		{
			Request(new getQuestInfo(
				new getQuestInfoRequest(session_id, mission_id),
				Success,
				Failure,
				TimeOut
				));
		}
	}
}
