/*
 * Fetches one challenge's progress: getInfoAPI.Request builds the request, getInfo puts its fields
 * into the job's post parameters, and the parsed answer and its error go to the callback given to
 * the constructor.
 */
using UnityEngine;
using WebClient.Struct;

namespace WebClient.API.achievement
{
	public class getInfoRequest
	{
		public string session_id;
		public int achievement_id;
		public int achievement_type;
		public getInfoRequest(string session_id, int achievement_id, int achievement_type)
		{
			this.session_id = session_id;
			this.achievement_id = achievement_id;
			this.achievement_type = achievement_type;
		}
	}

	/// <summary>
	/// The challenge with its progress.
	/// </summary>
	public class getInfoResponse : ApiStructBase
	{
		public AchievementData progress = new AchievementData();
	}

	/// <summary>
	/// Progress and reward of one challenge.
	/// </summary>
	public class getInfo : ApiRequestBase
	{
		public delegate void DelegateGetInfo(getInfoResponse res, ErrorClass error);
		private DelegateGetInfo del_success;

		protected string requestPath = "achievement/get_info";

		public getInfo(getInfoRequest req, DelegateGetInfo func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
		{
			// param is the job that GetJobParam returns, so the parameters added here are the ones
			// posted.
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id);
			param.addPostParam("achievement_id", req.achievement_id);
			param.addPostParam("achievement_type", req.achievement_type);
			// The answer is decrypted with this key and vi; if that yields nothing, decode tries
			// the no-session key.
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
			// Must run first: it clears json and error and refills them from this answer.
			base.Success(www_);
			getInfoResponse res = ParseResponse<getInfoResponse>(json);
			res.update();
			// error is null when the answer has none; the response is passed even when error is
			// set.
			del_success(res, error);
		}

		public override ApiStructBase GetResponse()
		{
			return ParseResponse<getInfoResponse>(json);
		}
	}

	public class getInfoAPI : AppAPIRequest<getInfoResponse>
	{
		public getInfoAPI() : base() {}

		public void Request(string session_id, int achievement_id, int achievement_type)
		{
			base.Request<getInfo>(new getInfo(new getInfoRequest(session_id, achievement_id, achievement_type), Success, Failure, TimeOut));
		}
	}
}
