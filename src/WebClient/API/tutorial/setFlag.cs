/*
 * Sets a tutorial flag for a session by posting session_id and flag to tutorial/set_flag, then
 * reports the server's integer result to a callback. setFlagAPI.Request builds the setFlagRequest
 * and queues a setFlag job wired to the wrapper's Success, Failure and TimeOut. The job assigns
 * the key and IV from user_param. Its Success parses json into setFlagResponse, calls update and
 * calls the stored delegate.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using WebClient.Struct;

namespace WebClient.API.tutorial
{
	public class setFlagRequest
	{
		public string session_id;
		public int flag;

		public setFlagRequest(string session_id, int flag)
		{
			this.session_id = session_id;
			this.flag = flag;
		}
	}

	public class setFlagResponse : ApiStructBase
	{
		public int result;
	}

	public class setFlag : ApiRequestBase
	{
		public delegate void DelegateSetFlag( setFlagResponse res, ErrorClass error);

		protected string requestPath = "tutorial/set_flag";

		private DelegateSetFlag del_success;

		public setFlag(setFlagRequest req, DelegateSetFlag func, DelegateFailure failure,DelegateTimeOut time_out) : base(failure,time_out)
		{
			param = GetJobParam;

			param.addPostParam("session_id",req.session_id);

			param.addPostParam("flag",req.flag);
			
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
	
			del_success = func;
		}

		override public string Path { get{ return requestPath;} }

		override public void Success(WWW www_)
		{
			base.Success(www_);

			setFlagResponse response = ParseResponse<setFlagResponse>(json);

			response.update();

			del_success(response, error);
		}

		/// <summary>
		/// Parses json into a fresh setFlagResponse on every call and, unlike Success, does not
		/// call update on it.
		/// </summary>
		override public ApiStructBase GetResponse()
		{
			return ParseResponse<setFlagResponse>(json);
		}

	}

	public class setFlagAPI : AppAPIRequest<setFlagResponse> 
	{
		public setFlagAPI() {}

		public void Request(string session_id,int flag)
		{
			Request<setFlag>(new setFlag(new setFlagRequest(session_id,flag),Success,Failure,TimeOut));
		}

	}
}
