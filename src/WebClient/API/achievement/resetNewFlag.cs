/*
 * Asks the server to reset a challenge category's new marks: resetNewFlagAPI.Request builds the
 * request, resetNewFlag posts the session and category, and on an answer hands the parsed response
 * and any error to the callback given to the constructor.
 */
using UnityEngine;
using WebClient.Struct;

namespace WebClient.API.achievement
{
	public class resetNewFlagRequest
	{
		public string session_id;
		public int achievement_type;
		public resetNewFlagRequest(string session_id, int achievement_type)
		{
			this.session_id = session_id;
			this.achievement_type = achievement_type;
		}
	}

	/// <summary>
	/// Nothing but the common fields.
	/// </summary>
	public class resetNewFlagResponse : ApiStructBase
	{
	}

	/// <summary>
	/// Clears the new marks of a challenge category.
	/// </summary>
	public class resetNewFlag : ApiRequestBase
	{
		public delegate void DelegateResetNewFlag(resetNewFlagResponse res, ErrorClass error);
		private DelegateResetNewFlag del_success;

		protected string requestPath = "achievement/reset_new_flag";

		public resetNewFlag(resetNewFlagRequest req, DelegateResetNewFlag func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
		{
			// param is the job that GetJobParam returns, so what is added here is what gets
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
			// Must come first: it clears json and error and refills them from this answer.
			base.Success(www_);
			resetNewFlagResponse res = ParseResponse<resetNewFlagResponse>(json);
			res.update();
			// error is null when the answer carries none.
			del_success(res, error);
		}

		public override ApiStructBase GetResponse()
		{
			// Parses json again into a new object, with no update call.
			return ParseResponse<resetNewFlagResponse>(json);
		}
	}

	public class resetNewFlagAPI : AppAPIRequest<resetNewFlagResponse>
	{
		public resetNewFlagAPI() : base() {}

		public void Request(string session_id, int achievement_type)
		{
			base.Request<resetNewFlag>(new resetNewFlag(new resetNewFlagRequest(session_id, achievement_type), Success, Failure, TimeOut));
		}
	}
}
