/*
 * Fetches a user's profile for a session and a friend_id from user/get_user_info and returns it to
 * a callback. getUserInfoAPI.Request wraps both strings and queues a getUserInfo job wired to the
 * wrapper's Success, Failure and TimeOut. The job posts both values and assigns the key and IV
 * from user_param. On success it parses json into getUserInfoResponse, calls update and invokes
 * the stored delegate.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using WebClient.Struct;

namespace WebClient.API.user
{
	public class getUserInfoRequest
	{
		public string session_id;
		public string friend_id;

		public getUserInfoRequest(string session_id, string friend_id)
		{
			this.session_id = session_id;
			this.friend_id = friend_id;
		}
	}

	/// <summary>
	/// The profile is flat: level, counts, arena and speedrun numbers and login_time are all ints.
	/// The favorite costume and weapon arrive as EquipData objects.
	/// </summary>
	public class getUserInfoResponse : ApiStructBase
	{
		public int result;
		public string name;
		public string intro;
		public int level;
		public int login_time;
		public int follow_count;
		public int follower_count;
		public int arena_score;
		public int arena_rank;
		public int arena_battle_medal;
		public int speedrun_floor;
		public int speedrun_stage;
		public EquipData favorite_costume_data;
		public EquipData favorite_weapon_data;
	}

	public class getUserInfo : ApiRequestBase
	{
		public delegate void DelegateGetUserInfo( getUserInfoResponse res, ErrorClass error);

		protected string requestPath = "user/get_user_info";

		private DelegateGetUserInfo del_success;

		public getUserInfo(getUserInfoRequest req, DelegateGetUserInfo func, DelegateFailure failure,DelegateTimeOut time_out) : base(failure,time_out)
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

			getUserInfoResponse response = ParseResponse<getUserInfoResponse>(json);

			response.update();

			del_success(response, error);
		}

		override public ApiStructBase GetResponse()
		{
			return ParseResponse<getUserInfoResponse>(json);
		}

	}

	public class getUserInfoAPI : AppAPIRequest<getUserInfoResponse> 
	{
		public getUserInfoAPI() {}

		public void Request(string session_id,string friend_id)
		{
			Request<getUserInfo>(new getUserInfo(new getUserInfoRequest(session_id,friend_id),Success,Failure,TimeOut));
		}

	}
}
