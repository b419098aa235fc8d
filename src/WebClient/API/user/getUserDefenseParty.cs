/*
 * Fetches a defense party for a session and a friend_id from user/get_user_defense_party and
 * returns it to a callback. getUserDefensePartyAPI.Request wraps both strings and queues a
 * getUserDefenseParty job wired to the wrapper's Success, Failure and TimeOut. The job posts both
 * values and assigns the key and IV from user_param. On success it parses json, calls update and
 * invokes the stored delegate with the inherited error.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using WebClient.Struct;

namespace WebClient.API.user
{
	public class getUserDefensePartyRequest
	{
		public string session_id;
		public string friend_id;

		public getUserDefensePartyRequest(string session_id, string friend_id)
		{
			this.session_id = session_id;
			this.friend_id = friend_id;
		}
	}

	/// <summary>
	/// The reply holds a result code, a defense_party list of OpponentMemoria and a summon_id.
	/// </summary>
	public class getUserDefensePartyResponse : ApiStructBase
	{
		public int result;
		public List<OpponentMemoria> defense_party;
		public int summon_id;
	}

	public class getUserDefenseParty : ApiRequestBase
	{
		public delegate void DelegateGetUserDefenseParty( getUserDefensePartyResponse res, ErrorClass error);

		protected string requestPath = "user/get_user_defense_party";

		private DelegateGetUserDefenseParty del_success;

		/// <summary>
		/// friend_id is posted as a string beside session_id, the same pair getUserInfo sends.
		/// </summary>
		public getUserDefenseParty(getUserDefensePartyRequest req, DelegateGetUserDefenseParty func, DelegateFailure failure,DelegateTimeOut time_out) : base(failure,time_out)
		{
			param = GetJobParam;

			param.addPostParam("session_id",req.session_id);

			param.addPostParam("friend_id",req.friend_id);
			
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
	
			del_success = func;
		}

		override public string Path { get{ return requestPath;} }

		override public void Success(WWW www_)
		{
			base.Success(www_);

			getUserDefensePartyResponse response = ParseResponse<getUserDefensePartyResponse>(json);

			response.update();

			del_success(response, error);
		}

		override public ApiStructBase GetResponse()
		{
			return ParseResponse<getUserDefensePartyResponse>(json);
		}

	}

	public class getUserDefensePartyAPI : AppAPIRequest<getUserDefensePartyResponse> 
	{
		public getUserDefensePartyAPI() {}

		public void Request(string session_id,string friend_id)
		{
			Request<getUserDefenseParty>(new getUserDefenseParty(new getUserDefensePartyRequest(session_id,friend_id),Success,Failure,TimeOut));
		}

	}
}
