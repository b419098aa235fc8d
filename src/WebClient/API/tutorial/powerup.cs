/*
 * Sends a tutorial powerup call to tutorial/powerup with a session, an instance id, a count and a
 * memoria type, and returns the parsed powerupResponse to a callback. powerupAPI.Request stores
 * its four arguments in a powerupRequest. A new powerup job turns them into POST parameters and
 * takes the key and IV from user_param. On success it parses json, calls update and invokes the
 * stored delegate with the inherited error.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using WebClient.Struct;

namespace WebClient.API.tutorial
{
	public class powerupRequest
	{
		public string session_id;
		public long instance_id;
		public int cnt;
		public int memoria_type;

		public powerupRequest(string session_id, long instance_id, int cnt, int memoria_type)
		{
			this.session_id = session_id;
			this.instance_id = instance_id;
			this.cnt = cnt;
			this.memoria_type = memoria_type;
		}
	}

	public class powerup : ApiRequestBase
	{
		public delegate void DelegatePowerup( powerupResponse res, ErrorClass error);

		protected string requestPath = "tutorial/powerup";

		private DelegatePowerup del_success;

		/// <summary>
		/// Parameter names match powerupRequest's field names one for one; instance_id is handed to
		/// addPostParam as a long, cnt and memoria_type as ints.
		/// </summary>
		public powerup(powerupRequest req, DelegatePowerup func, DelegateFailure failure,DelegateTimeOut time_out) : base(failure,time_out)
		{
			param = GetJobParam;

			param.addPostParam("session_id",req.session_id);

			param.addPostParam("instance_id",req.instance_id);

			param.addPostParam("cnt",req.cnt);

			param.addPostParam("memoria_type",req.memoria_type);
			
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
	
			del_success = func;
		}

		override public string Path { get{ return requestPath;} }

		override public void Success(WWW www_)
		{
			base.Success(www_);

			powerupResponse response = ParseResponse<powerupResponse>(json);

			response.update();

			del_success(response, error);
		}

		override public ApiStructBase GetResponse()
		{
			return ParseResponse<powerupResponse>(json);
		}

	}

	public class powerupAPI : AppAPIRequest<powerupResponse> 
	{
		public powerupAPI() {}

		public void Request(string session_id,long instance_id,int cnt,int memoria_type)
		{
			Request<powerup>(new powerup(new powerupRequest(session_id,instance_id,cnt,memoria_type),Success,Failure,TimeOut));
		}

	}
}
