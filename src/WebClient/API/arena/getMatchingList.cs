/*
 * Fetches arena match users for a session as a list of ArenaMatchUser. getMatchingListAPI.Request
 * wraps the session id in getMatchingListRequest. The getMatchingList job posts it to
 * arena/get_matching_list and, on success, parses json into getMatchingListResponse, calls
 * update() and hands the response to the stored callback.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WebClient.API.arena
{
	public class getMatchingListRequest
	{
		public string session_id;
		public getMatchingListRequest(string session_id)
		{
			this.session_id = session_id;
		}
	}

	public class getMatchingListResponse : WebClient.Struct.ApiStructBase
	{
		public int result;
		public List<WebClient.Struct.ArenaMatchUser> match_user_list;
	}


	public class getMatchingList : ApiRequestBase
	{
		public delegate void DelegateGetMatchingList(getMatchingListResponse res, ErrorClass error);
		private DelegateGetMatchingList del_success;

		/// <summary>
		/// requestPath is an instance field, not a constant. Path returns its current value, so the
		/// job targets arena/get_matching_list unless a subclass changes the field.
		/// </summary>
		protected string requestPath = "arena/get_matching_list";

		public getMatchingList(getMatchingListRequest req, DelegateGetMatchingList func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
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
		/// The callback receives both the parsed response and the inherited error value, so it is
		/// given error even on this success path.
		/// </summary>
		public override void Success (WWW www_)
		{
			base.Success (www_);
			getMatchingListResponse res = ParseResponse<getMatchingListResponse>(json);
			res.update();
			del_success(res, error);
		}
		public override WebClient.Struct.ApiStructBase GetResponse()
		{
			return ParseResponse<getMatchingListResponse>(json);
		}
	}

	public class getMatchingListAPI : AppAPIRequest<getMatchingListResponse>
	{
		public getMatchingListAPI() : base() {}

		public void Request(string session_id)
		{
			base.Request<getMatchingList>(new getMatchingList(new getMatchingListRequest(session_id), Success, Failure, TimeOut));
		}
	}
}
