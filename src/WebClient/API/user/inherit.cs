/*
 * Exchanges an access_token for an auth_id through user/inherit and passes the result to a
 * callback. inheritAPI.Request wraps the token and queues an inherit job wired to the wrapper's
 * Success, Failure and TimeOut. On success the job parses json into inheritResponse, calls update
 * and invokes the stored delegate.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using WebClient.Struct;

namespace WebClient.API.user
{
	public class inheritRequest
	{
		public string access_token;

		public inheritRequest(string access_token)
		{
			this.access_token = access_token;
		}
	}

	public class inheritResponse : ApiStructBase
	{
		public string auth_id;
	}

	public class inherit : ApiRequestBase
	{
		public delegate void DelegateInherit( inheritResponse res, ErrorClass error);

		protected string requestPath = "user/inherit";

		private DelegateInherit del_success;

		/// <summary>
		/// Neither a session_id nor an EncryptionKey or EncryptionVI is set here; only access_token
		/// is posted.
		/// </summary>
		public inherit(inheritRequest req, DelegateInherit func, DelegateFailure failure,DelegateTimeOut time_out) : base(failure,time_out)
		{
			param = GetJobParam;

			param.addPostParam("access_token",req.access_token);
	
			del_success = func;
		}

		override public string Path { get{ return requestPath;} }

		override public void Success(WWW www_)
		{
			base.Success(www_);

			inheritResponse response = ParseResponse<inheritResponse>(json);

			response.update();

			del_success(response, error);
		}

		override public ApiStructBase GetResponse()
		{
			return ParseResponse<inheritResponse>(json);
		}

	}

	public class inheritAPI : AppAPIRequest<inheritResponse> 
	{
		public inheritAPI() {}

		public void Request(string access_token)
		{
			Request<inherit>(new inherit(new inheritRequest(access_token),Success,Failure,TimeOut));
		}

	}
}
