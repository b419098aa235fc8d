/*
 * Reports the outcome of a battle tied to a defense record and receives the same
 * ArenaArenaResult-and-banner shape as the arena result call. defenseArenaResultAPI.Request builds
 * a defenseArenaResultRequest from session_id, defense_recoad_id and battle_result. The
 * defenseArenaResult job posts these to arena/defense_arena_result under those exact keys and sets
 * the user's key and VI. Its Success parses json, runs update() and calls back with the response
 * and the inherited error.
 */
using UnityEngine;

namespace WebClient.API.arena
{
	public class defenseArenaResultRequest
	{
		public string session_id;
		/// <summary>
		/// The spelling defense_recoad_id is also the post key in the constructor. Renaming the
		/// field alone leaves the request unchanged, while renaming the key string changes what the
		/// server receives.
		/// </summary>
		public int defense_recoad_id;
		public int battle_result;
		public defenseArenaResultRequest(string session_id, int defense_recoad_id, int battle_result)
		{
			this.session_id = session_id;
			this.defense_recoad_id = defense_recoad_id;
			this.battle_result = battle_result;
		}
	}

	public class defenseArenaResultResponse : WebClient.Struct.ApiStructBase
	{
		public int result;
		public WebClient.Struct.ArenaArenaResult arena_arena_result;
		public string banner;
	}


	public class defenseArenaResult : ApiRequestBase
	{
		public delegate void DelegateDefenseArenaResult(defenseArenaResultResponse res, ErrorClass error);
		private DelegateDefenseArenaResult del_success;

		protected string requestPath = "arena/defense_arena_result";

		public defenseArenaResult(defenseArenaResultRequest req, DelegateDefenseArenaResult func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
		{
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id);
			param.addPostParam("defense_recoad_id", req.defense_recoad_id);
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
			defenseArenaResultResponse res = ParseResponse<defenseArenaResultResponse>(json);
			res.update();
			del_success(res, error);
		}
		/// <summary>
		/// Parses json again without update() and returns it typed as ApiStructBase, so callers
		/// need a cast to reach result or banner.
		/// </summary>
		public override WebClient.Struct.ApiStructBase GetResponse()
		{
			return ParseResponse<defenseArenaResultResponse>(json);
		}
	}

	public class defenseArenaResultAPI : AppAPIRequest<defenseArenaResultResponse>
	{
		public defenseArenaResultAPI() : base() {}

		public void Request(string session_id, int defense_recoad_id, int battle_result)
		{
			base.Request<defenseArenaResult>(new defenseArenaResult(new defenseArenaResultRequest(session_id, defense_recoad_id, battle_result), Success, Failure, TimeOut));
		}
	}
}
