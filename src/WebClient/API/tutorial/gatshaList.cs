/*
 * Requests the tutorial gatsha list for a session from tutorial/gatsha_list. gatshaListAPI.Request
 * wraps the session id and queues a gatshaList job whose callbacks are the wrapper's inherited
 * Success, Failure and TimeOut. The job posts session_id and assigns its encryption key and IV. On
 * success it parses json into a gatshaListResponse, calls update, and passes the result with the
 * inherited error to the stored delegate.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using WebClient.Struct;

namespace WebClient.API.tutorial
{
	public class gatshaListRequest
	{
		public string session_id;

		public gatshaListRequest(string session_id)
		{
			this.session_id = session_id;
		}
	}

	public class gatshaListResponse : ApiStructBase
	{
		public List<GatshaListData> gatsha_list;
	}

	public class gatshaList : ApiRequestBase
	{
		public delegate void DelegateGatshaList( gatshaListResponse res, ErrorClass error);

		protected string requestPath = "tutorial/gatsha_list";

		private DelegateGatshaList del_success;

		public gatshaList(gatshaListRequest req, DelegateGatshaList func, DelegateFailure failure,DelegateTimeOut time_out) : base(failure,time_out)
		{
			param = GetJobParam;

			param.addPostParam("session_id",req.session_id);
			
			// Both values are read through GameSystem.instance at construction, so
			// GameSystem.instance, data_system and user_param must be non-null at that point or
			// the constructor throws.
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
	
			del_success = func;
		}

		override public string Path { get{ return requestPath;} }

		override public void Success(WWW www_)
		{
			base.Success(www_);

			gatshaListResponse response = ParseResponse<gatshaListResponse>(json);

			response.update();

			del_success(response, error);
		}

		override public ApiStructBase GetResponse()
		{
			return ParseResponse<gatshaListResponse>(json);
		}

	}

	public class gatshaListAPI : AppAPIRequest<gatshaListResponse> 
	{
		public gatshaListAPI() {}

		public void Request(string session_id)
		{
			Request<gatshaList>(new gatshaList(new gatshaListRequest(session_id),Success,Failure,TimeOut));
		}

	}
}
