/*
 * Reports the outcome of an arena battle against another user and receives an ArenaArenaResult and
 * a banner string. arenaResultAPI.Request builds an arenaResultRequest from session_id,
 * opponent_user_id and battle_result. The arenaResult job posts these to arena/arena_result with
 * the user's API key and VI. On success it parses json into arenaResultResponse, calls update()
 * and passes the response to the stored callback.
 */
using UnityEngine;

namespace WebClient.API.arena
{
	public class arenaResultRequest
	{
		public string session_id;
		public int opponent_user_id;
		public int battle_result;
		public arenaResultRequest(string session_id, int opponent_user_id, int battle_result)
		{
			this.session_id = session_id;
			this.opponent_user_id = opponent_user_id;
			this.battle_result = battle_result;
		}
	}

	/// <summary>
	/// Its fields match defenseArenaResultResponse, so both arena result paths deliver the same
	/// ArenaArenaResult-and-banner shape.
	/// </summary>
	public class arenaResultResponse : WebClient.Struct.ApiStructBase
	{
		public int result;
		public WebClient.Struct.ArenaArenaResult arena_arena_result;
		public string banner;
	}


	public class arenaResult : ApiRequestBase
	{
		public delegate void DelegateArenaResult(arenaResultResponse res, ErrorClass error);
		private DelegateArenaResult del_success;

		protected string requestPath = "arena/arena_result";

		/// <summary>
		/// EncryptionKey and EncryptionVI are copied from GameSystem at construction, so the job
		/// holds the values that were current when it was built.
		/// </summary>
		public arenaResult(arenaResultRequest req, DelegateArenaResult func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
		{
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id);
			param.addPostParam("opponent_user_id", req.opponent_user_id);
			param.addPostParam("battle_result", req.battle_result);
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
			arenaResultResponse res = ParseResponse<arenaResultResponse>(json);
			res.update();
			del_success(res, error);
		}
		public override WebClient.Struct.ApiStructBase GetResponse()
		{
			return ParseResponse<arenaResultResponse>(json);
		}
	}

	public class arenaResultAPI : AppAPIRequest<arenaResultResponse>
	{
		public arenaResultAPI() : base() {}

		public void Request(string session_id, int opponent_user_id, int battle_result)
		{
			base.Request<arenaResult>(new arenaResult(new arenaResultRequest(session_id, opponent_user_id, battle_result), Success, Failure, TimeOut));
		}
	}
}
