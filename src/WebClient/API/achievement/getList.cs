/*
 * Fetches the challenges of one category: getListAPI.Request builds the request, getList posts the
 * session and category, and on an answer hands the parsed list and any error to the callback given
 * to the constructor.
 */
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;

namespace WebClient.API.achievement
{
	public class getListRequest
	{
		public string session_id;
		public int achievement_type;
		public getListRequest(string session_id, int achievement_type)
		{
			this.session_id = session_id;
			this.achievement_type = achievement_type;
		}
	}

	/// <summary>
	/// The challenges.
	/// </summary>
	public class getListResponse : ApiStructBase
	{
		public List<AchievementData> achievement_data = new List<AchievementData>();
	}

	/// <summary>
	/// The challenges of a category.
	/// </summary>
	public class getList : ApiRequestBase
	{
		public delegate void DelegateGetList(getListResponse res, ErrorClass error);
		private DelegateGetList del_success;

		protected string requestPath = "achievement/get_list";

		public getList(getListRequest req, DelegateGetList func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
		{
			// param is the job that GetJobParam returns, so the parameters added here are the ones
			// posted.
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id);
			param.addPostParam("achievement_type", req.achievement_type);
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
			// Runs first because it clears json and error and refills them from this answer.
			base.Success(www_);
			getListResponse res = ParseResponse<getListResponse>(json);
			res.update();
			// error goes along too, null when the answer carries none.
			del_success(res, error);
		}

		public override ApiStructBase GetResponse()
		{
			// Parses json again into a new object, without the update call that Success makes.
			return ParseResponse<getListResponse>(json);
		}
	}

	public class getListAPI : AppAPIRequest<getListResponse>
	{
		public getListAPI() : base() {}

		public void Request(string session_id, int achievement_type)
		{
			base.Request<getList>(new getList(new getListRequest(session_id, achievement_type), Success, Failure, TimeOut));
		}
	}
}
