/*
 * Fetches the current user's data for a session from user/get_user_data and returns it to a
 * callback. getUserDataAPI.Request wraps the session id and queues a getUserData job wired to the
 * wrapper's Success, Failure and TimeOut. The job posts session_id and assigns the key and IV from
 * user_param. On success it parses json into getUserDataResponse, calls update and invokes the
 * stored delegate.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using WebClient.Struct;

namespace WebClient.API.user
{
	public class getUserDataRequest
	{
		public string session_id;

		public getUserDataRequest(string session_id)
		{
			this.session_id = session_id;
		}
	}

	public class getUserDataResponse : ApiStructBase
	{
		/// <summary>
		/// Same UserData type that createUserResponse returns, and the only field in this reply.
		/// </summary>
		public UserData user_data;
	}

	public class getUserData : ApiRequestBase
	{
		public delegate void DelegateGetUserData( getUserDataResponse res, ErrorClass error);

		protected string requestPath = "user/get_user_data";

		private DelegateGetUserData del_success;

		public getUserData(getUserDataRequest req, DelegateGetUserData func, DelegateFailure failure,DelegateTimeOut time_out) : base(failure,time_out)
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

			getUserDataResponse response = ParseResponse<getUserDataResponse>(json);

			response.update();

			del_success(response, error);
		}

		override public ApiStructBase GetResponse()
		{
			return ParseResponse<getUserDataResponse>(json);
		}

	}

	public class getUserDataAPI : AppAPIRequest<getUserDataResponse> 
	{
		public getUserDataAPI() {}

		public void Request(string session_id)
		{
			Request<getUserData>(new getUserData(new getUserDataRequest(session_id),Success,Failure,TimeOut));
		}

	}
}
