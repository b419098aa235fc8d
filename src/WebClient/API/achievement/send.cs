/*
 * Posts a session id and a target parameter to achievement/send and returns the parsed
 * sendResponse through a callback. sendAPI.Request builds a sendRequest and wraps it in a send
 * job, along with the wrapper's inherited Success, Failure and TimeOut handlers, then hands the
 * job to base.Request. When the job succeeds, it runs the base handler first, then parses json,
 * calls update() and invokes the stored callback.
 */
using UnityEngine;

namespace WebClient.API.achievement
{
	public class send : ApiRequestBase
	{
		public delegate void DelegateSend(sendResponse res, ErrorClass error);
		private DelegateSend del_success;

		protected string requestPath = "achievement/send";

		public send(sendRequest req, DelegateSend func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
		{
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id);
			param.addPostParam("target_param", req.target_param);
			// The key and VI are read from user_param when the job is built, not when it is sent.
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
			sendResponse res = ParseResponse<sendResponse>(json);
			res.update();
			del_success(res, error);
		}
		public override WebClient.Struct.ApiStructBase GetResponse()
		{
			return ParseResponse<sendResponse>(json);
		}
	}

	public class sendAPI : AppAPIRequest<sendResponse>
	{
		public sendAPI() : base() {}

		public void Request(string session_id, string target_param)
		{
			base.Request<send>(new send(new sendRequest(session_id, target_param), Success, Failure, TimeOut));
		}
	}
}
