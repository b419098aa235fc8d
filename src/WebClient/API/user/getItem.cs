/*
 * Posts an auth_id to user/get_item and returns the server's integer result to a callback.
 * getItemAPI.Request wraps the id and queues a getItem job wired to the wrapper's Success, Failure
 * and TimeOut. On success the job parses json into getItemResponse, calls update and invokes the
 * stored delegate.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using WebClient.Struct;

namespace WebClient.API.user
{
	public class getItemRequest
	{
		public string auth_id;

		public getItemRequest(string auth_id)
		{
			this.auth_id = auth_id;
		}
	}

	public class getItemResponse : ApiStructBase
	{
		public int result;
	}

	public class getItem : ApiRequestBase
	{
		public delegate void DelegateGetItem( getItemResponse res, ErrorClass error);

		protected string requestPath = "user/get_item";

		private DelegateGetItem del_success;

		public getItem(getItemRequest req, DelegateGetItem func, DelegateFailure failure,DelegateTimeOut time_out) : base(failure,time_out)
		{
			param = GetJobParam;

			param.addPostParam("auth_id",req.auth_id);

			// This request carries auth_id rather than session_id, yet still assigns the key and
			// IV from user_param, which must be reachable through GameSystem.instance at
			// construction.
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
	
			del_success = func;
		}

		override public string Path { get{ return requestPath;} }

		override public void Success(WWW www_)
		{
			base.Success(www_);

			getItemResponse response = ParseResponse<getItemResponse>(json);

			response.update();

			del_success(response, error);
		}

		override public ApiStructBase GetResponse()
		{
			return ParseResponse<getItemResponse>(json);
		}

	}

	public class getItemAPI : AppAPIRequest<getItemResponse> 
	{
		public getItemAPI() {}

		public void Request(string auth_id)
		{
			Request<getItem>(new getItem(new getItemRequest(auth_id),Success,Failure,TimeOut));
		}

	}
}
