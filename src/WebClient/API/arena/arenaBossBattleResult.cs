/*
 * Reports the outcome of an arena boss battle and receives an ArenaBossBattleResult plus a banner
 * string. arenaBossBattleResultAPI.Request packs session_id, boss_mission_id and battle_result
 * into a request object. The arenaBossBattleResult job posts those three values in that order,
 * takes its key and VI from the current user parameters and is then driven by base.Request. When
 * the server answers, Success parses json into arenaBossBattleResultResponse, runs update() and
 * passes the response, with the inherited error, to the callback.
 */
using UnityEngine;

namespace WebClient.API.arena
{
	public class arenaBossBattleResultRequest
	{
		public string session_id;
		public int boss_mission_id;
		public int battle_result;
		public arenaBossBattleResultRequest(string session_id, int boss_mission_id, int battle_result)
		{
			this.session_id = session_id;
			this.boss_mission_id = boss_mission_id;
			this.battle_result = battle_result;
		}
	}

	public class arenaBossBattleResultResponse : WebClient.Struct.ApiStructBase
	{
		public int result;
		public WebClient.Struct.ArenaBossBattleResult boss_battle_result;
		public string banner;
	}


	public class arenaBossBattleResult : ApiRequestBase
	{
		public delegate void DelegateArenaBossBattleResult(arenaBossBattleResultResponse res, ErrorClass error);
		private DelegateArenaBossBattleResult del_success;

		protected string requestPath = "arena/arena_boss_battle_result";

		/// <summary>
		/// battle_result and boss_mission_id are posted as plain ints with no range or value check
		/// here, so whatever the caller passes reaches the server.
		/// </summary>
		public arenaBossBattleResult(arenaBossBattleResultRequest req, DelegateArenaBossBattleResult func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
		{
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id);
			param.addPostParam("boss_mission_id", req.boss_mission_id);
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

		/// <summary>
		/// The callback receives the response after update() has run, whereas GetResponse returns a
		/// parse without that step.
		/// </summary>
		public override void Success (WWW www_)
		{
			base.Success (www_);
			arenaBossBattleResultResponse res = ParseResponse<arenaBossBattleResultResponse>(json);
			res.update();
			del_success(res, error);
		}
		public override WebClient.Struct.ApiStructBase GetResponse()
		{
			return ParseResponse<arenaBossBattleResultResponse>(json);
		}
	}

	public class arenaBossBattleResultAPI : AppAPIRequest<arenaBossBattleResultResponse>
	{
		public arenaBossBattleResultAPI() : base() {}

		public void Request(string session_id, int boss_mission_id, int battle_result)
		{
			base.Request<arenaBossBattleResult>(new arenaBossBattleResult(new arenaBossBattleResultRequest(session_id, boss_mission_id, battle_result), Success, Failure, TimeOut));
		}
	}
}
