/*
 * Fetches the arena ranking record for a session as one ArenaRankingRecord.
 * getRankingRecordAPI.Request wraps the session id, and the getRankingRecord job posts session_id
 * to arena/get_ranking_record using the user's API key and VI. After a successful reply it parses
 * json into getRankingRecordResponse, calls update() and hands the response to the callback with
 * the inherited error.
 */
using UnityEngine;

namespace WebClient.API.arena
{
	public class getRankingRecordRequest
	{
		public string session_id;
		public getRankingRecordRequest(string session_id)
		{
			this.session_id = session_id;
		}
	}

	public class getRankingRecordResponse : WebClient.Struct.ApiStructBase
	{
		public int result;
		public WebClient.Struct.ArenaRankingRecord arena_ranking_record;
	}


	public class getRankingRecord : ApiRequestBase
	{
		public delegate void DelegateGetRankingRecord(getRankingRecordResponse res, ErrorClass error);
		private DelegateGetRankingRecord del_success;

		protected string requestPath = "arena/get_ranking_record";

		/// <summary>
		/// The key and VI are read through GameSystem.instance during construction, so
		/// GameSystem.instance and its user_param must already exist when this job is built; if
		/// either is null, construction throws a NullReferenceException.
		/// </summary>
		public getRankingRecord(getRankingRecordRequest req, DelegateGetRankingRecord func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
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
			getRankingRecordResponse res = ParseResponse<getRankingRecordResponse>(json);
			res.update();
			del_success(res, error);
		}
		public override WebClient.Struct.ApiStructBase GetResponse()
		{
			return ParseResponse<getRankingRecordResponse>(json);
		}
	}

	public class getRankingRecordAPI : AppAPIRequest<getRankingRecordResponse>
	{
		public getRankingRecordAPI() : base() {}

		public void Request(string session_id)
		{
			base.Request<getRankingRecord>(new getRankingRecord(new getRankingRecordRequest(session_id), Success, Failure, TimeOut));
		}
	}
}
