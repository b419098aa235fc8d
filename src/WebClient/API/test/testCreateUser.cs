/*
 * Sends a test account-creation call to the test/test_create_user path and hands the parsed reply
 * to a caller's callback. testCreateUserAPI.Request packs its seven arguments into a
 * testCreateUserRequest, then passes a new testCreateUser job to the inherited Request, wired to
 * the wrapper's own Success, Failure and TimeOut. The job's constructor turns each field into a
 * POST parameter. Its Success parses the inherited json into a testCreateUserResponse, calls
 * update, then invokes the stored delegate with the inherited error.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using WebClient.Struct;

namespace WebClient.API.test
{
	public class testCreateUser : ApiRequestBase
	{
		public delegate void DelegateTestCreateUser( testCreateUserResponse res, ErrorClass error);

		protected string requestPath = "test/test_create_user";

		private DelegateTestCreateUser del_success;

		/// <summary>
		/// This constructor assigns no EncryptionKey or EncryptionVI, unlike the session-based
		/// requests, so both stay as the base class left them.
		/// </summary>
		public testCreateUser(testCreateUserRequest req, DelegateTestCreateUser func, DelegateFailure failure,DelegateTimeOut time_out) : base(failure,time_out)
		{
			param = GetJobParam;

			param.addPostParam("uuid",req.uuid);

			param.addPostParam("name",req.name);

			param.addPostParam("os",req.os);

			param.addPostParam("version",req.version);

			param.addPostParam("term_name",req.term_name);

			param.addPostParam("is_transaction",req.is_transaction);

			param.addPostParam("is_all",req.is_all);
	
			del_success = func;
		}

		override public string Path { get{ return requestPath;} }

		override public void Success(WWW www_)
		{
			base.Success(www_);

			testCreateUserResponse response = ParseResponse<testCreateUserResponse>(json);

			response.update();

			del_success(response, error);
		}

		override public ApiStructBase GetResponse()
		{
			return ParseResponse<testCreateUserResponse>(json);
		}

	}

	public class testCreateUserAPI : AppAPIRequest<testCreateUserResponse> 
	{
		public testCreateUserAPI() {}

		public void Request(string uuid,string name,int os,string version,string term_name,int is_transaction,int is_all)
		{
			Request<testCreateUser>(new testCreateUser(new testCreateUserRequest(uuid,name,os,version,term_name,is_transaction,is_all),Success,Failure,TimeOut));
		}

	}
}
