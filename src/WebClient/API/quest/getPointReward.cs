using System.Collections.Generic;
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
	public class getPointRewardRequest{
		public string session_id;
		public int mission_id;

		public getPointRewardRequest(string session_id, int mission_id){
			this.session_id = session_id;
			this.mission_id = mission_id;
		}
	}

	/// <summary>
	/// Get point reward response
	/// </summary>
	public class getPointRewardResponse : ApiStructBase
	{
		/// <summary>
		/// No result field here, so callers depend on the error value to spot a failure.
		/// </summary>
		public List<PointRewardList> reward_list;
	}

	/// <summary>
	/// Get point reward
	/// </summary>
	public class getPointReward  : ApiRequestBase
	{
		/// <summary>
		/// The server path is fixed per class; Path only returns this field.
		/// </summary>
		protected string requestPath = "quest/get_point_reward";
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

			getPointRewardResponse res = ParseResponse<getPointRewardResponse>(json);
			res.update();
			// The callback receives both the response and the error; neither is checked here.
			del_success(res,error);
		}

		/// <summary>
		/// Delegate of onSuccess
		/// </summary>
		public delegate void DelegateGetPointReward(getPointRewardResponse res, ErrorClass error);
		DelegateGetPointReward del_success;
		/// <summary>
		/// Constructor of API
		/// </summary>
		/// <param name="req">Request param</param>
		/// <param name="func">Call back of success event</param>
		/// <param name="failure">Call back of failure event</param>
		/// <param name="time_out">Call back of timeout event</param>
		public getPointReward( getPointRewardRequest req, DelegateGetPointReward func, DelegateFailure failure, DelegateTimeOut time_out ) : base(failure,time_out) 
		{
			// POST keys must match the server's names; mission_id picks whose point rewards are
			// listed.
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
			return ParseResponse<getPointRewardResponse>(json);
		}
	}

	/// <summary>
	/// Task of Get point reward API
	/// </summary>
	public class getPointRewardAPI : AppAPIRequest<getPointRewardResponse>
	{
		/// <summary>
		/// Wires the inherited Success, Failure and TimeOut handlers into a new request object.
		/// </summary>
		public void Request(string session_id, int mission_id)
		{
			Request(new getPointReward(
				new getPointRewardRequest(session_id,mission_id),
				Success,
				Failure,
				TimeOut
			));
		}
	}
}
