using System;
using System.Security.Cryptography;
using WebClient.Struct;
using WebClient.Crypto;
using UnityEngine;

namespace WebClient.API.quest
{
	/// <summary>
	/// Only the session is sent for this call.
	/// </summary>
	public class getSpeedrunStillCountRequest{
		public string session_id;

		public getSpeedrunStillCountRequest(string session_id){
			this.session_id = session_id;
		}
	}

	/// <summary>
	/// Get speedrun still count response
	/// </summary>
	public class getSpeedrunStillCountResponse : ApiStructBase
	{
		/// <summary>
		/// Both values are plain ints taken as the server sends them; acquired_flag is not turned
		/// into a bool here.
		/// </summary>
		public int still_count;
		public int acquired_flag;
	}

	/// <summary>
	/// Get speedrun still count
	/// </summary>
	public class getSpeedrunStillCount  : ApiRequestBase
	{
		/// <summary>
		/// The server path is fixed per class; Path only returns this field.
		/// </summary>
		protected string requestPath = "quest/get_speedrun_still_count";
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

			getSpeedrunStillCountResponse res = ParseResponse<getSpeedrunStillCountResponse>(json);
			res.update();
			// The callback receives both the response and the error; neither is checked here.
			del_success(res,error);
		}

		/// <summary>
		/// Delegate of onSuccess
		/// </summary>
		public delegate void DelegateGetSpeedrunStillCount(getSpeedrunStillCountResponse res, ErrorClass error);
		DelegateGetSpeedrunStillCount del_success;
		/// <summary>
		/// Constructor of API
		/// </summary>
		/// <param name="req">Request param</param>
		/// <param name="func">Call back of success event</param>
		/// <param name="failure">Call back of failure event</param>
		/// <param name="time_out">Call back of timeout event</param>
		public getSpeedrunStillCount( getSpeedrunStillCountRequest req, DelegateGetSpeedrunStillCount func, DelegateFailure failure, DelegateTimeOut time_out ) : base(failure,time_out) 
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
			return ParseResponse<getSpeedrunStillCountResponse>(json);
		}
	}

	/// <summary>
	/// Task of Get speedrun still count API
	/// </summary>
	public class getSpeedrunStillCountAPI : AppAPIRequest<getSpeedrunStillCountResponse>
	{
		/// <summary>
		/// Wires the inherited Success, Failure and TimeOut handlers into a new request object.
		/// </summary>
		public void Request(string session_id)
		{
			Request(new getSpeedrunStillCount(
				new getSpeedrunStillCountRequest(session_id),
				Success,
				Failure,
				TimeOut
			));
		}
	}
}
