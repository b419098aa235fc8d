using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using WebClient.Struct;
using WebClient.Crypto;
using UnityEngine;

namespace WebClient.API.quest
{
	/// <summary>
	/// Only the session is sent; the shop contents depend on the server side alone.
	/// </summary>
	public class getSpeedRunShopRequest{
		public string session_id;

		public getSpeedRunShopRequest(string session_id){
			this.session_id = session_id;
		}
	}

	/// <summary>
	/// Get speed run shop response
	/// </summary>
	public class getSpeedRunShopResponse : ApiStructBase
	{
		public int result;
		/// <summary>
		/// Items arrive under the key items, unlike the shop item call, which uses shop_item.
		/// </summary>
		public List<SpeedrunShopItem> items;
	}

	/// <summary>
	/// Get speed run shop
	/// </summary>
	public class getSpeedRunShop  : ApiRequestBase
	{
		/// <summary>
		/// The server path is fixed per class; Path only returns this field.
		/// </summary>
		protected string requestPath = "quest/get_speed_run_shop";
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

			getSpeedRunShopResponse res = ParseResponse<getSpeedRunShopResponse>(json);
			res.update();
			// The callback receives both the response and the error; neither is checked here.
			del_success(res,error);
		}

		/// <summary>
		/// Delegate of onSuccess
		/// </summary>
		public delegate void DelegateGetSpeedRunShop(getSpeedRunShopResponse res, ErrorClass error);
		DelegateGetSpeedRunShop del_success;
		/// <summary>
		/// Constructor of API
		/// </summary>
		/// <param name="req">Request param</param>
		/// <param name="func">Call back of success event</param>
		/// <param name="failure">Call back of failure event</param>
		/// <param name="time_out">Call back of timeout event</param>
		public getSpeedRunShop( getSpeedRunShopRequest req, DelegateGetSpeedRunShop func, DelegateFailure failure, DelegateTimeOut time_out ) : base(failure,time_out) 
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
			return ParseResponse<getSpeedRunShopResponse>(json);
		}
	}

	/// <summary>
	/// Task of Get speed run shop API
	/// </summary>
	public class getSpeedRunShopAPI : AppAPIRequest<getSpeedRunShopResponse>
	{
		/// <summary>
		/// Wires the inherited Success, Failure and TimeOut handlers into a new request object.
		/// </summary>
		public void Request(string session_id)
		{
			Request(new getSpeedRunShop(
				new getSpeedRunShopRequest(session_id),
				Success,
				Failure,
				TimeOut
		));
		}
	}
}
