using System;
using System.Security.Cryptography;
using WebClient.Struct;
using WebClient.Crypto;
using UnityEngine;

namespace WebClient.API.quest
{
    /// <summary>
    /// This call sends auth_id instead of session_id, so it can be made with only that id.
    /// </summary>
    public class returnBattleRequest {
		public string auth_id;

        public returnBattleRequest(string auth_id) {
			this.auth_id = auth_id;
        }
    }

    /// <summary>
    /// Return battle response
    /// </summary>
    public class returnBattleResponse : ApiStructBase {
        public int result;
        /// <summary>
        /// mission_id tells the caller which quest the returned floor belongs to.
        /// </summary>
        public int mission_id;
        public FloorData floor_data;
    }

	/// <summary>
	/// Return battle
	/// </summary>
	public class returnBattle  : ApiRequestBase
	{
		/// <summary>
		/// The server path is fixed per class; Path only returns this field.
		/// </summary>
		protected string requestPath = "quest/return_battle";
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

			returnBattleResponse res = ParseResponse<returnBattleResponse>(json);
			res.update();
			// The callback receives both the response and the error; neither is checked here.
			del_success(res,error);
		}

		/// <summary>
		/// Delegate of onSuccess
		/// </summary>
		public delegate void DelegateReturnBattle(returnBattleResponse res, ErrorClass error);
		DelegateReturnBattle del_success;
		/// <summary>
		/// Constructor of API
		/// </summary>
		/// <param name="req">Request param</param>
		/// <param name="func">Call back of success event</param>
		/// <param name="failure">Call back of failure event</param>
		/// <param name="time_out">Call back of timeout event</param>
		public returnBattle( returnBattleRequest req, DelegateReturnBattle func, DelegateFailure failure, DelegateTimeOut time_out ) : base(failure,time_out) 
		{
			// auth_id is the only POST value for this call; no session_id is sent.
			param = GetJobParam;
			param.addPostParam("auth_id", req.auth_id);

			// Even without a session_id, the body is still encrypted with the current session key
			// and IV.
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI  = GameSystem.instance.data_system.user_param.api_vi;
			del_success = func;
		}
		
		/// <summary>
		/// Returns a freshly parsed copy without update(), unlike the object passed in Success.
		/// </summary>
		public override ApiStructBase GetResponse()
		{
			return ParseResponse<returnBattleResponse>(json);
		}
	}

	/// <summary>
	/// Task of Return battle API
	/// </summary>
	public class returnBattleAPI : AppAPIRequest<returnBattleResponse>
	{
		/// <summary>
		/// Wires the inherited Success, Failure and TimeOut handlers into a new request object.
		/// </summary>
		public void Request(string auth_id)
		{
			Request(new returnBattle(
				new returnBattleRequest(auth_id),
				Success,
				Failure,
				TimeOut
			));
		}
	}
}
