/*
 * Fetches arena ranking reward data for a session as one ArenaRankingReward.
 * getRankingRewardAPI.Request wraps the session id in getRankingRewardRequest. The
 * getRankingReward job posts it to arena/get_ranking_reward and, on success, parses json into
 * getRankingRewardResponse, calls update() and calls back.
 */
using UnityEngine;

namespace WebClient.API.arena
{
	public class getRankingRewardRequest
	{
		public string session_id;
		public getRankingRewardRequest(string session_id)
		{
			this.session_id = session_id;
		}
	}

	public class getRankingRewardResponse : WebClient.Struct.ApiStructBase
	{
		public int result;
		public WebClient.Struct.ArenaRankingReward arena_ranking_reward;
	}


	public class getRankingReward : ApiRequestBase
	{
		public delegate void DelegateGetRankingReward(getRankingRewardResponse res, ErrorClass error);
		private DelegateGetRankingReward del_success;

		protected string requestPath = "arena/get_ranking_reward";

		public getRankingReward(getRankingRewardRequest req, DelegateGetRankingReward func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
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

		/// <summary>
		/// The callback is invoked directly from this method after update() has finished, so it
		/// always sees the updated response.
		/// </summary>
		public override void Success (WWW www_)
		{
			base.Success (www_);
			getRankingRewardResponse res = ParseResponse<getRankingRewardResponse>(json);
			res.update();
			del_success(res, error);
		}
		/// <summary>
		/// Returns the response typed as ApiStructBase, parsed from json without update().
		/// </summary>
		public override WebClient.Struct.ApiStructBase GetResponse()
		{
			return ParseResponse<getRankingRewardResponse>(json);
		}
	}

	public class getRankingRewardAPI : AppAPIRequest<getRankingRewardResponse>
	{
		public getRankingRewardAPI() : base() {}

		public void Request(string session_id)
		{
			base.Request<getRankingReward>(new getRankingReward(new getRankingRewardRequest(session_id), Success, Failure, TimeOut));
		}
	}
}
