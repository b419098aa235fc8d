using System;
using System.Security.Cryptography;
using WebClient.Struct;
using WebClient.Crypto;
using UnityEngine;

namespace WebClient.API.quest
{
    /// <summary>
    /// party, friend_data and mission_type are sent exactly as given; nothing here checks them.
    /// </summary>
    public class questStartRequest {
        public string session_id;
        public int mission_id;
		public int party;
		public string friend_data;
        public int mission_type;

        public questStartRequest(string session_id, int mission_id, int party, string friend_data, int mission_type) {
            this.session_id = session_id;
            this.mission_id = mission_id;
			this.party = party;
            this.friend_data = friend_data;
            this.mission_type = mission_type;
        }
    }

    /// <summary>
    /// Quest start response
    /// </summary>
    public class questStartResponse : ApiStructBase {
        /// <summary>
        /// floorData is camelCase, whereas returnBattle reads the same type from floor_data.
        /// </summary>
        public FloorData floorData;
        public int result;
    }

	/// <summary>
	/// Quest start
	/// </summary>
	public class questStart  : ApiRequestBase
	{
		/// <summary>
		/// The server path is fixed per class; Path only returns this field.
		/// </summary>
		protected string requestPath = "quest/quest_start";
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

			questStartResponse res = ParseResponse<questStartResponse>(json);
			res.update();
			// The callback receives both the response and the error; neither is checked here.
			del_success(res,error);
		}

		/// <summary>
		/// Delegate of onSuccess
		/// </summary>
		public delegate void DelegateQuestStart(questStartResponse res, ErrorClass error);
		DelegateQuestStart del_success;
		/// <summary>
		/// Constructor of API
		/// </summary>
		/// <param name="req">Request param</param>
		/// <param name="func">Call back of success event</param>
		/// <param name="failure">Call back of failure event</param>
		/// <param name="time_out">Call back of timeout event</param>
		public questStart( questStartRequest req, DelegateQuestStart func, DelegateFailure failure, DelegateTimeOut time_out ) : base(failure,time_out) 
		{
			// There are five POST keys and all must match the server's names; friend_data is one
			// preformatted string.
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id);
			param.addPostParam("mission_id", req.mission_id);
			param.addPostParam("party", req.party);
			param.addPostParam("friend_data", req.friend_data);
			param.addPostParam("mission_type", req.mission_type);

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
			return ParseResponse<questStartResponse>(json);
		}
	}

	/// <summary>
	/// Task of Quest start API
	/// </summary>
	public class questStartAPI : AppAPIRequest<questStartResponse>
	{
		/// <summary>
		/// Wires the inherited Success, Failure and TimeOut handlers into a new request object.
		/// </summary>
		public void Request(string session_id, int mission_id, int party, string friend_data, int mission_type)
		{
			Request(new questStart(
				new questStartRequest(session_id,mission_id,party,friend_data,mission_type),
				Success,
				Failure,
				TimeOut
			));
		}
	}
}
