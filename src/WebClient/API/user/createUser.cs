/*
 * Creates a user account through user/create_user from a uuid, a name, an os code, a version and a
 * terminal name. It returns the new user_data, auth_id and session_id to a callback.
 * createUserAPI.Request builds the createUserRequest and queues a createUser job wired to the
 * wrapper's Success, Failure and TimeOut. On success the job parses json into createUserResponse,
 * calls update, then calls the stored delegate with the inherited error.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using WebClient.Struct;

namespace WebClient.API.user
{
	public class createUserRequest
	{
		public string uuid;
		public string name;
		public int os;
		public string version;
		public string term_name;

		public createUserRequest(string uuid, string name, int os, string version, string term_name)
		{
			this.uuid = uuid;
			this.name = name;
			this.os = os;
			this.version = version;
			this.term_name = term_name;
		}
	}

	public class createUserResponse : ApiStructBase
	{
		public int result;
		public UserData user_data;
		public string auth_id;
		public string session_id;
	}

	public class createUser : ApiRequestBase
	{
		public delegate void DelegateCreateUser( createUserResponse res, ErrorClass error);

		protected string requestPath = "user/create_user";

		private DelegateCreateUser del_success;

		/// <summary>
		/// No session_id is posted and no EncryptionKey or EncryptionVI is assigned here, unlike
		/// the session-based calls; the body is just the five request fields.
		/// </summary>
		public createUser(createUserRequest req, DelegateCreateUser func, DelegateFailure failure,DelegateTimeOut time_out) : base(failure,time_out)
		{
			param = GetJobParam;

			param.addPostParam("uuid",req.uuid);

			param.addPostParam("name",req.name);

			param.addPostParam("os",req.os);

			param.addPostParam("version",req.version);

			param.addPostParam("term_name",req.term_name);
	
			del_success = func;
		}

		override public string Path { get{ return requestPath;} }

		override public void Success(WWW www_)
		{
			base.Success(www_);

			createUserResponse response = ParseResponse<createUserResponse>(json);

			response.update();

			del_success(response, error);
		}

		override public ApiStructBase GetResponse()
		{
			return ParseResponse<createUserResponse>(json);
		}

	}

	public class createUserAPI : AppAPIRequest<createUserResponse> 
	{
		public createUserAPI() {}

		public void Request(string uuid,string name,int os,string version,string term_name)
		{
			Request<createUser>(new createUser(new createUserRequest(uuid,name,os,version,term_name),Success,Failure,TimeOut));
		}

	}
}
