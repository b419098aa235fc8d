/*
 * Performs an exchange by recipe id for a session through user/exchange and returns two integer
 * lists, material_info and result_info, to a callback. exchangeAPI.Request wraps session_id and
 * recipe_id and queues an exchange job wired to the wrapper's Success, Failure and TimeOut. The
 * job posts both values and assigns the key and IV from user_param. On success it parses json,
 * calls update and invokes the stored delegate.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using WebClient.Struct;

namespace WebClient.API.user
{
	public class exchangeRequest
	{
		public string session_id;
		public int recipe_id;

		public exchangeRequest(string session_id, int recipe_id)
		{
			this.session_id = session_id;
			this.recipe_id = recipe_id;
		}
	}

	public class exchangeResponse : ApiStructBase
	{
		public List<int> material_info;
		public List<int> result_info;
	}

	public class exchange : ApiRequestBase
	{
		public delegate void DelegateExchange( exchangeResponse res, ErrorClass error);

		protected string requestPath = "user/exchange";

		private DelegateExchange del_success;

		public exchange(exchangeRequest req, DelegateExchange func, DelegateFailure failure,DelegateTimeOut time_out) : base(failure,time_out)
		{
			param = GetJobParam;

			param.addPostParam("session_id",req.session_id);

			param.addPostParam("recipe_id",req.recipe_id);
			
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
	
			del_success = func;
		}

		override public string Path { get{ return requestPath;} }

		override public void Success(WWW www_)
		{
			base.Success(www_);

			exchangeResponse response = ParseResponse<exchangeResponse>(json);

			response.update();

			del_success(response, error);
		}

		override public ApiStructBase GetResponse()
		{
			return ParseResponse<exchangeResponse>(json);
		}

	}

	public class exchangeAPI : AppAPIRequest<exchangeResponse> 
	{
		public exchangeAPI() {}

		public void Request(string session_id,int recipe_id)
		{
			// The wrapper's inherited Success is passed as the job's success delegate, so the
			// parsed exchangeResponse is delivered to this wrapper's Success, not straight back to
			// whoever called Request.
			Request<exchange>(new exchange(new exchangeRequest(session_id,recipe_id),Success,Failure,TimeOut));
		}

	}
}
