/*
 * Claims the reward of a cleared challenge: getRewardAPI.Request builds the request, getReward
 * posts the session and challenge, and on an answer hands the summons it lists and any error to
 * the callback given to the constructor.
 */
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;

namespace WebClient.API.achievement
{
	public class getRewardRequest
	{
		public string session_id;
		public int achievement_id;
		public getRewardRequest(string session_id, int achievement_id)
		{
			this.session_id = session_id;
			this.achievement_id = achievement_id;
		}
	}

	/// <summary>
	/// The summons that the reward brought.
	/// </summary>
	public class getRewardResponse : ApiStructBase
	{
		public List<SummonData> summon_info = new List<SummonData>();
	}

	/// <summary>
	/// Takes the reward of a cleared challenge.
	/// </summary>
	public class getReward : ApiRequestBase
	{
		public delegate void DelegateGetReward(getRewardResponse res, ErrorClass error);
		private DelegateGetReward del_success;

		protected string requestPath = "achievement/get_reward";

		public getReward(getRewardRequest req, DelegateGetReward func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
		{
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id);
			param.addPostParam("achievement_id", req.achievement_id);
			// The answer is decrypted with this key and vi; an empty result is tried once more
			// with the no-session key.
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

		public override void Success(WWW www_)
		{
			base.Success(www_);
			// Reads the json that base.Success just set; an empty or missing response part is
			// parsed as "{}".
			getRewardResponse res = ParseResponse<getRewardResponse>(json);
			res.update();
			// The callback gets the response even when error is set, so it must check error first.
			del_success(res, error);
		}

		public override ApiStructBase GetResponse()
		{
			return ParseResponse<getRewardResponse>(json);
		}
	}

	public class getRewardAPI : AppAPIRequest<getRewardResponse>
	{
		public getRewardAPI() : base() {}

		public void Request(string session_id, int achievement_id)
		{
			base.Request<getReward>(new getReward(new getRewardRequest(session_id, achievement_id), Success, Failure, TimeOut));
		}
	}
}
