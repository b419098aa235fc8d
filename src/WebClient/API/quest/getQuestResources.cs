using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using WebClient.Struct;
using WebClient.Crypto;
using UnityEngine;

namespace WebClient.API.quest
{
	/// <summary>
	/// is_all is an int flag sent as is; this code gives it no meaning beyond passing it through.
	/// </summary>
	public class getQuestResourcesRequest{
		public string session_id;
		public int is_all;

		public getQuestResourcesRequest(string session_id, int is_all){
			this.session_id = session_id;
			this.is_all = is_all;
		}
	}

	/// <summary>
	/// Get quest resources response
	/// </summary>
	public class getQuestResourcesResponse : ApiStructBase
	{
		/// <summary>
		/// The resource list is the only field, so an error leaves the caller with just the error
		/// value.
		/// </summary>
		public List<MissionResource> resources;
	}

	/// <summary>
	/// Get quest resources
	/// </summary>
	public class getQuestResources  : ApiRequestBase
	{
		/// <summary>
		/// The server path is fixed per class; Path only returns this field.
		/// </summary>
		protected string requestPath = "quest/get_quest_resources";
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

			getQuestResourcesResponse res = ParseResponse<getQuestResourcesResponse>(json);
			res.update();
			// The callback receives both the response and the error; neither is checked here.
			del_success(res,error);
		}

		/// <summary>
		/// Delegate of onSuccess
		/// </summary>
		public delegate void DelegateGetQuestResources(getQuestResourcesResponse res, ErrorClass error);
		DelegateGetQuestResources del_success;
		/// <summary>
		/// Constructor of API
		/// </summary>
		/// <param name="req">Request param</param>
		/// <param name="func">Call back of success event</param>
		/// <param name="failure">Call back of failure event</param>
		/// <param name="time_out">Call back of timeout event</param>
		public getQuestResources( getQuestResourcesRequest req, DelegateGetQuestResources func, DelegateFailure failure, DelegateTimeOut time_out ) : base(failure,time_out) 
		{
			// POST keys must match the server's names; is_all is sent unchanged.
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id);
			param.addPostParam("is_all", req.is_all);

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
			return ParseResponse<getQuestResourcesResponse>(json);
		}
	}

	/// <summary>
	/// Task of Get quest resources API
	/// </summary>
	public class getQuestResourcesAPI : AppAPIRequest<getQuestResourcesResponse>
	{
		/// <summary>
		/// Wires the inherited Success, Failure and TimeOut handlers into a new request object.
		/// </summary>
		public void Request(string session_id, int is_all)
		{
			Request(new getQuestResources(
				new getQuestResourcesRequest(session_id, is_all),
				Success,
				Failure,
				TimeOut
			));
		}
	}
}
