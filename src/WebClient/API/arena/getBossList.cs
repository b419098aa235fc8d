/*
 * Fetches the arena boss battles for a session as a list of ArenaBossBattle.
 * getBossListAPI.Request wraps the session id in getBossListRequest, and the getBossList job posts
 * it to arena/get_boss_list with the user's API key and VI. On success the job parses json into
 * getBossListResponse, calls update() and invokes the callback given to its constructor.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WebClient.API.arena
{
	public class getBossListRequest
	{
		public string session_id;
		public getBossListRequest(string session_id)
		{
			this.session_id = session_id;
		}
	}

	public class getBossListResponse : WebClient.Struct.ApiStructBase
	{
		public int result;
		public List<WebClient.Struct.ArenaBossBattle> boss_battle_list;
	}


	public class getBossList : ApiRequestBase
	{
		public delegate void DelegateGetBossList(getBossListResponse res, ErrorClass error);
		private DelegateGetBossList del_success;

		protected string requestPath = "arena/get_boss_list";

		public getBossList(getBossListRequest req, DelegateGetBossList func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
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
		/// Order matters: base.Success handles the raw WWW result first, and only after it returns
		/// are json and error read and forwarded.
		/// </summary>
		public override void Success (WWW www_)
		{
			base.Success (www_);
			getBossListResponse res = ParseResponse<getBossListResponse>(json);
			res.update();
			del_success(res, error);
		}
		public override WebClient.Struct.ApiStructBase GetResponse()
		{
			return ParseResponse<getBossListResponse>(json);
		}
	}

	public class getBossListAPI : AppAPIRequest<getBossListResponse>
	{
		public getBossListAPI() : base() {}

		public void Request(string session_id)
		{
			base.Request<getBossList>(new getBossList(new getBossListRequest(session_id), Success, Failure, TimeOut));
		}
	}
}
