/*
 * Fetches a slice of the arena ranking for a session, selected by offset and count, and returns it
 * as an ArenaRankingList. getRankingListAPI.Request packs the three values into
 * getRankingListRequest. The getRankingList job posts session_id, offset and count to
 * arena/get_ranking_list, and on success it parses json, calls update() and passes the response to
 * the callback.
 */
using UnityEngine;

namespace WebClient.API.arena
{
	public class getRankingListRequest
	{
		public string session_id;
		public int offset;
		public int count;
		public getRankingListRequest(string session_id, int offset, int count)
		{
			this.session_id = session_id;
			this.offset = offset;
			this.count = count;
		}
	}

	public class getRankingListResponse : WebClient.Struct.ApiStructBase
	{
		public int result;
		public WebClient.Struct.ArenaRankingList arena_ranking_list;
	}


	public class getRankingList : ApiRequestBase
	{
		public delegate void DelegateGetRankingList(getRankingListResponse res, ErrorClass error);
		private DelegateGetRankingList del_success;

		protected string requestPath = "arena/get_ranking_list";

		/// <summary>
		/// offset and count are posted as given, with no bounds check here. For example,
		/// Request(sid, 20, 10) posts offset=20 and count=10, and zero or negative values reach the
		/// server unchanged.
		/// </summary>
		public getRankingList(getRankingListRequest req, DelegateGetRankingList func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
		{
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id);
			param.addPostParam("offset", req.offset);
			param.addPostParam("count", req.count);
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
			getRankingListResponse res = ParseResponse<getRankingListResponse>(json);
			res.update();
			del_success(res, error);
		}
		public override WebClient.Struct.ApiStructBase GetResponse()
		{
			return ParseResponse<getRankingListResponse>(json);
		}
	}

	public class getRankingListAPI : AppAPIRequest<getRankingListResponse>
	{
		public getRankingListAPI() : base() {}

		public void Request(string session_id, int offset, int count)
		{
			base.Request<getRankingList>(new getRankingList(new getRankingListRequest(session_id, offset, count), Success, Failure, TimeOut));
		}
	}
}
