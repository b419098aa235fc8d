/*
 * Fetches the stamina list for a session from user/get_stamina and returns it to a callback.
 * getStaminaAPI.Request wraps the session id and queues a getStamina job wired to the wrapper's
 * Success, Failure and TimeOut. The job posts session_id and assigns the key and IV from
 * user_param. On success it parses json into getStaminaResponse, calls update and invokes the
 * stored delegate.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using WebClient.Struct;

namespace WebClient.API.user
{
	public class getStaminaRequest
	{
		public string session_id;

		public getStaminaRequest(string session_id)
		{
			this.session_id = session_id;
		}
	}

	/// <summary>
	/// Unlike most replies in this namespace it has no result field; stamina_list is all it
	/// carries.
	/// </summary>
	public class getStaminaResponse : ApiStructBase
	{
		public List<StaminaInfo> stamina_list;
	}

	public class getStamina : ApiRequestBase
	{
		public delegate void DelegateGetStamina( getStaminaResponse res, ErrorClass error);

		protected string requestPath = "user/get_stamina";

		private DelegateGetStamina del_success;

		public getStamina(getStaminaRequest req, DelegateGetStamina func, DelegateFailure failure,DelegateTimeOut time_out) : base(failure,time_out)
		{
			param = GetJobParam;

			param.addPostParam("session_id",req.session_id);
			
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
	
			del_success = func;
		}

		override public string Path { get{ return requestPath;} }

		override public void Success(WWW www_)
		{
			base.Success(www_);

			getStaminaResponse response = ParseResponse<getStaminaResponse>(json);

			response.update();

			del_success(response, error);
		}

		override public ApiStructBase GetResponse()
		{
			return ParseResponse<getStaminaResponse>(json);
		}

	}

	public class getStaminaAPI : AppAPIRequest<getStaminaResponse> 
	{
		public getStaminaAPI() {}

		public void Request(string session_id)
		{
			Request<getStamina>(new getStamina(new getStaminaRequest(session_id),Success,Failure,TimeOut));
		}

	}
}
