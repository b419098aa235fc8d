/*
 * Sends one album id for a session to album/reset_new_flag and returns a response that carries
 * only an integer result. resetNewFlagAPI.Request builds a resetNewFlagRequest, and the
 * resetNewFlag job posts session_id and id and copies the user's API key and VI. Its Success
 * parses json, calls update() and hands the response to the stored callback.
 */
using UnityEngine;

namespace WebClient.API.album
{
	public class resetNewFlagRequest
	{
		public string session_id;
		public int id;
		public resetNewFlagRequest(string session_id, int id)
		{
			this.session_id = session_id;
			this.id = id;
		}
	}

	public class resetNewFlagResponse : WebClient.Struct.ApiStructBase
	{
		public int result;
	}


	public class resetNewFlag : ApiRequestBase
	{
		public delegate void DelegateResetNewFlag(resetNewFlagResponse res, ErrorClass error);
		private DelegateResetNewFlag del_success;

		protected string requestPath = "album/reset_new_flag";

		/// <summary>
		/// Only one id is posted per job, and it goes to the server as the integer given, with no
		/// range check here.
		/// </summary>
		public resetNewFlag(resetNewFlagRequest req, DelegateResetNewFlag func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
		{
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id);
			param.addPostParam("id", req.id);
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
			resetNewFlagResponse res = ParseResponse<resetNewFlagResponse>(json);
			res.update();
			del_success(res, error);
		}
		public override WebClient.Struct.ApiStructBase GetResponse()
		{
			return ParseResponse<resetNewFlagResponse>(json);
		}
	}

	public class resetNewFlagAPI : AppAPIRequest<resetNewFlagResponse>
	{
		public resetNewFlagAPI() : base() {}

		public void Request(string session_id, int id)
		{
			// Success, Failure and TimeOut here are the wrapper's inherited handlers, so every
			// callback of the job ends in AppAPIRequest<resetNewFlagResponse>.
			base.Request<resetNewFlag>(new resetNewFlag(new resetNewFlagRequest(session_id, id), Success, Failure, TimeOut));
		}
	}
}
