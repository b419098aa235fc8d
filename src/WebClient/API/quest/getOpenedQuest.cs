using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using WebClient.Struct;
using WebClient.Crypto;
using UnityEngine;

namespace WebClient.API.quest
{
	/// <summary>
	/// Only the session is sent; the server decides which quests count as opened.
	/// </summary>
	public class getOpenedQuestRequest{
		public string session_id;

		public getOpenedQuestRequest(string session_id){
			this.session_id = session_id;
		}
	}

	/// <summary>
	/// Get opened quest response
	/// </summary>
	public class getOpenedQuestResponse : ApiStructBase
	{
		public int result;
		/// <summary>
		/// Despite the name, each entry is a ReleaseStatus object, not a bare id.
		/// </summary>
		public List<ReleaseStatus> mission_ids;		// オープンしているミッションID

	}

	/// <summary>
	/// Get opened quest
	/// </summary>
	public class getOpenedQuest  : ApiRequestBase
	{
		/// <summary>
		/// The server path is fixed per class; Path only returns this field.
		/// </summary>
		protected string requestPath = "quest/get_opened_quest";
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

			getOpenedQuestResponse res = ParseResponse<getOpenedQuestResponse>(json);
			res.update();
			// The callback receives both the response and the error; neither is checked here.
			del_success(res,error);
		}

		/// <summary>
		/// Delegate of onSuccess
		/// </summary>
		public delegate void DelegateGetOpenedQuest(getOpenedQuestResponse res, ErrorClass error);
		DelegateGetOpenedQuest del_success;
		/// <summary>
		/// Constructor of API
		/// </summary>
		/// <param name="req">Request param</param>
		/// <param name="func">Call back of success event</param>
		/// <param name="failure">Call back of failure event</param>
		/// <param name="time_out">Call back of timeout event</param>
		public getOpenedQuest( getOpenedQuestRequest req, DelegateGetOpenedQuest func, DelegateFailure failure, DelegateTimeOut time_out ) : base(failure,time_out) 
		{
			// session_id is the only POST value for this call.
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id);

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
			return ParseResponse<getOpenedQuestResponse>(json);
		}
	}

	/// <summary>
	/// Task of Get opened quest API
	/// </summary>
	public class getOpenedQuestAPI : AppAPIRequest<getOpenedQuestResponse>
	{
		/// <summary>
		/// Wires the inherited Success, Failure and TimeOut handlers into a new request object.
		/// </summary>
		public void Request(string session_id)
		{
			Request(new getOpenedQuest(
				new getOpenedQuestRequest(session_id),
				Success,
				Failure,
				TimeOut
			));
		}
	}
}
