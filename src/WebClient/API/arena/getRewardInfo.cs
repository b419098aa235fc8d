/*
 * Fetches arena reward info for a session as one ArenaRewardInfo. getRewardInfoAPI.Request wraps
 * the session id in getRewardInfoRequest, and the getRewardInfo job posts only session_id to
 * arena/get_reward_info with the user's API key and VI. Its Success parses json into
 * getRewardInfoResponse, runs update() and passes the response, with the inherited error, to the
 * callback given at construction.
 */
using UnityEngine;

namespace WebClient.API.arena
{
	public class getRewardInfoRequest
	{
		public string session_id;
		public getRewardInfoRequest(string session_id)
		{
			this.session_id = session_id;
		}
	}

	public class getRewardInfoResponse : WebClient.Struct.ApiStructBase
	{
		public int result;
		public WebClient.Struct.ArenaRewardInfo arena_reward_info;
	}


	public class getRewardInfo : ApiRequestBase
	{
		public delegate void DelegateGetRewardInfo(getRewardInfoResponse res, ErrorClass error);
		private DelegateGetRewardInfo del_success;

		protected string requestPath = "arena/get_reward_info";

		public getRewardInfo(getRewardInfoRequest req, DelegateGetRewardInfo func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
		{
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id);
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
			del_success = func;
		}

		public override string Path
		{
			get
			{
				return requestPath;
			}
		}

		public override void Success (WWW www_)
		{
			base.Success (www_);
			getRewardInfoResponse res = ParseResponse<getRewardInfoResponse>(json);
			res.update();
			del_success(res, error);
		}
		public override WebClient.Struct.ApiStructBase GetResponse()
		{
			return ParseResponse<getRewardInfoResponse>(json);
		}
	}

	public class getRewardInfoAPI : AppAPIRequest<getRewardInfoResponse>
	{
		public getRewardInfoAPI() : base() {}

		/// <summary>
		/// Each call constructs a new getRewardInfoRequest and getRewardInfo job, and this class
		/// adds no fields to carry state between calls.
		/// </summary>
		public void Request(string session_id)
		{
			base.Request<getRewardInfo>(new getRewardInfo(new getRewardInfoRequest(session_id), Success, Failure, TimeOut));
		}
	}
}
