/*
 * Fetches the arena defense record list for a session, returned as a single ArenaDefenseRecordList
 * object rather than a List. getDefenseRecordListAPI.Request wraps the session id, and the
 * getDefenseRecordList job posts session_id to arena/get_defense_record_list with the user's API
 * key and VI. Its Success parses json, runs update() and passes the response with the inherited
 * error to the callback.
 */
using UnityEngine;

namespace WebClient.API.arena
{
	public class getDefenseRecordListRequest
	{
		public string session_id;
		public getDefenseRecordListRequest(string session_id)
		{
			this.session_id = session_id;
		}
	}

	public class getDefenseRecordListResponse : WebClient.Struct.ApiStructBase
	{
		public int result;
		public WebClient.Struct.ArenaDefenseRecordList arena_defense_record_list;
	}


	public class getDefenseRecordList : ApiRequestBase
	{
		public delegate void DelegateGetDefenseRecordList(getDefenseRecordListResponse res, ErrorClass error);
		private DelegateGetDefenseRecordList del_success;

		protected string requestPath = "arena/get_defense_record_list";

		/// <summary>
		/// When the job is built through getDefenseRecordListAPI, func, failure and time_out are
		/// the wrapper's inherited Success, Failure and TimeOut handlers.
		/// </summary>
		public getDefenseRecordList(getDefenseRecordListRequest req, DelegateGetDefenseRecordList func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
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
			getDefenseRecordListResponse res = ParseResponse<getDefenseRecordListResponse>(json);
			res.update();
			del_success(res, error);
		}
		public override WebClient.Struct.ApiStructBase GetResponse()
		{
			return ParseResponse<getDefenseRecordListResponse>(json);
		}
	}

	public class getDefenseRecordListAPI : AppAPIRequest<getDefenseRecordListResponse>
	{
		public getDefenseRecordListAPI() : base() {}

		public void Request(string session_id)
		{
			base.Request<getDefenseRecordList>(new getDefenseRecordList(new getDefenseRecordListRequest(session_id), Success, Failure, TimeOut));
		}
	}
}
