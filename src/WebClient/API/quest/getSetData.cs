using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using WebClient.Struct;
using WebClient.Crypto;
using UnityEngine;

namespace WebClient.API.quest
{
	/// <summary>
	/// id_list is one string the caller has already formatted; nothing here splits or checks it.
	/// </summary>
	public class getSetDataRequest{
		public string session_id;
		public string id_list;

		public getSetDataRequest(string session_id, string id_list){
			this.session_id = session_id;
			this.id_list = id_list;
		}
	}

	/// <summary>
	/// Get set data response
	/// </summary>
	public class getSetDataResponse : ApiStructBase
	{
		/// <summary>
		/// One entry per enemy set returned for the ids asked for.
		/// </summary>
		public List<EnemySetData> set_list;
		public int result;
	}

	/// <summary>
	/// Get set data
	/// </summary>
	public class getSetData  : ApiRequestBase
	{
		/// <summary>
		/// The server path is fixed per class; Path only returns this field.
		/// </summary>
		protected string requestPath = "quest/get_set_data";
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

			getSetDataResponse res = ParseResponse<getSetDataResponse>(json);
			res.update();
			// The callback receives both the response and the error; neither is checked here.
			del_success(res,error);
		}

		/// <summary>
		/// Delegate of onSuccess
		/// </summary>
		public delegate void DelegateGetSetData(getSetDataResponse res, ErrorClass error);
		DelegateGetSetData del_success;
		/// <summary>
		/// Constructor of API
		/// </summary>
		/// <param name="req">Request param</param>
		/// <param name="func">Call back of success event</param>
		/// <param name="failure">Call back of failure event</param>
		/// <param name="time_out">Call back of timeout event</param>
		public getSetData( getSetDataRequest req, DelegateGetSetData func, DelegateFailure failure, DelegateTimeOut time_out ) : base(failure,time_out) 
		{
			// POST keys must match the server's names; id_list goes out exactly as given.
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id);
			param.addPostParam("id_list", req.id_list);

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
			return ParseResponse<getSetDataResponse>(json);
		}
	}

	/// <summary>
	/// Task of Get set data API
	/// </summary>
	public class getSetDataAPI : AppAPIRequest<getSetDataResponse>
	{
		/// <summary>
		/// Wires the inherited Success, Failure and TimeOut handlers into a new request object.
		/// </summary>
		public void Request(string session_id, string id_list)
		{
			Request(new getSetData(
				new getSetDataRequest(session_id, id_list),
				Success,
				Failure,
				TimeOut
			));
		}
	}
}
