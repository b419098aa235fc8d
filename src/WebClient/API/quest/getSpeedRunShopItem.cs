using System.Collections.Generic;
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
	public class getSpeedrunShopItemRequest{
		public string session_id;

		public getSpeedrunShopItemRequest(string session_id){
			this.session_id = session_id;
		}
	}

	/// <summary>
	/// Get speedrun shop item response
	/// </summary>
	public class getSpeedrunShopItemResponse : ApiStructBase
	{
		public int result;
		/// <summary>
		/// Same item type as the shop call, but read from the key shop_item.
		/// </summary>
		public List<SpeedrunShopItem> shop_item;
	}

	/// <summary>
	/// Get speedrun shop item
	/// </summary>
	public class getSpeedrunShopItem  : ApiRequestBase
	{
		/// <summary>
		/// This path is separate from quest/get_speed_run_shop even though both return
		/// SpeedrunShopItem lists.
		/// </summary>
		protected string requestPath = "quest/get_speedrun_shop_item";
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

			getSpeedrunShopItemResponse res = ParseResponse<getSpeedrunShopItemResponse>(json);
			res.update();
			// The callback receives both the response and the error; neither is checked here.
			del_success(res,error);
		}

		/// <summary>
		/// Delegate of onSuccess
		/// </summary>
		public delegate void DelegateGetSpeedrunShopItem(getSpeedrunShopItemResponse res, ErrorClass error);
		DelegateGetSpeedrunShopItem del_success;
		/// <summary>
		/// Constructor of API
		/// </summary>
		/// <param name="req">Request param</param>
		/// <param name="func">Call back of success event</param>
		/// <param name="failure">Call back of failure event</param>
		/// <param name="time_out">Call back of timeout event</param>
		public getSpeedrunShopItem( getSpeedrunShopItemRequest req, DelegateGetSpeedrunShopItem func, DelegateFailure failure, DelegateTimeOut time_out ) : base(failure,time_out) 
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
			return ParseResponse<getSpeedrunShopItemResponse>(json);
		}
	}

	/// <summary>
	/// Task of Get speedrun shop item API
	/// </summary>
	public class getSpeedrunShopItemAPI : AppAPIRequest<getSpeedrunShopItemResponse>
	{
		/// <summary>
		/// Wires the inherited Success, Failure and TimeOut handlers into a new request object.
		/// </summary>
		public void Request(string session_id)
		{
			Request(new getSpeedrunShopItem(
				new getSpeedrunShopItemRequest(session_id),
				Success,
				Failure,
				TimeOut
		));
		}
	}
}
