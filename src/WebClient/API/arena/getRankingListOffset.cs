/*
 * Posts session_id, offset and count to arena/get_ranking_list_offset and returns the same
 * ArenaRankingList shape as getRankingList; only the path differs between the two jobs.
 * getRankingListOffsetAPI.Request builds getRankingListOffsetRequest, and the getRankingListOffset
 * job adds the three post parameters and the user's API key and VI. Its Success parses json, runs
 * update() and calls back.
 */
using UnityEngine;

namespace WebClient.API.arena
{
	public class getRankingListOffsetRequest
	{
		public string session_id;
		public int offset;
		public int count;
		public getRankingListOffsetRequest(string session_id, int offset, int count)
		{
			this.session_id = session_id;
			this.offset = offset;
			this.count = count;
		}
	}

	public class getRankingListOffsetResponse : WebClient.Struct.ApiStructBase
	{
		public int result;
		public WebClient.Struct.ArenaRankingList arena_ranking_list;
	}


	public class getRankingListOffset : ApiRequestBase
	{
		public delegate void DelegateGetRankingListOffset(getRankingListOffsetResponse res, ErrorClass error);
		private DelegateGetRankingListOffset del_success;

		protected string requestPath = "arena/get_ranking_list_offset";

		/// <summary>
		/// The parameters use the same keys and order as in getRankingList. For example, offset 0
		/// and count 50 become post fields offset=0 and count=50, with no check on either.
		/// </summary>
		public getRankingListOffset(getRankingListOffsetRequest req, DelegateGetRankingListOffset func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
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

		/// <summary>
		/// GetResponse parses without update(), so only this path delivers an updated response.
		/// </summary>
		public override void Success (WWW www_)
		{
			base.Success (www_);
			getRankingListOffsetResponse res = ParseResponse<getRankingListOffsetResponse>(json);
			res.update();
			del_success(res, error);
		}
		public override WebClient.Struct.ApiStructBase GetResponse()
		{
			return ParseResponse<getRankingListOffsetResponse>(json);
		}
	}

	public class getRankingListOffsetAPI : AppAPIRequest<getRankingListOffsetResponse>
	{
		public getRankingListOffsetAPI() : base() {}

		public void Request(string session_id, int offset, int count)
		{
			base.Request<getRankingListOffset>(new getRankingListOffset(new getRankingListOffsetRequest(session_id, offset, count), Success, Failure, TimeOut));
		}
	}
}
