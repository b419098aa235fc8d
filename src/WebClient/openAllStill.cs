/*
 * Sends a session id to debug/open_all_still, using the user's api_key and api_vi as encryption
 * settings, and reports back an int result. openAllStillAPI.Request builds the request and the
 * openAllStill job and submits it through the inherited Request, with the wrapper's Success,
 * Failure and TimeOut as callbacks. A successful reply is parsed, updated, and passed to the
 * stored delegate.
 */
using System.Net;

using UnityEngine;
using WebClient.Struct;

namespace WebClient {namespace API {namespace debug {
	public class openAllStillRequest
	{
	/// <summary>
	/// セッションID
	/// </summary>
		public string session_id;
		public openAllStillRequest(
				string session_id
				){
			this.session_id = session_id;
		}
	}
}}}
namespace WebClient {namespace API {namespace debug {
	public class openAllStillResponse : ApiStructBase
	{
		public int result;
	}
}}}
namespace WebClient {namespace API {namespace debug {
	public class openAllStill : ApiRequestBase
	{
		public delegate void DelegateOpenAllStill(openAllStillResponse res , ErrorClass error );
		DelegateOpenAllStill del_success;
		protected string requestPath = "debug/open_all_still";
		public override string Path { get { return requestPath; } }
		public openAllStill(openAllStillRequest req, DelegateOpenAllStill func, DelegateFailure failure, DelegateTimeOut time_out)
		: base(failure, time_out)
		{
			param = GetJobParam;
			param.addPostParam ("session_id", req.session_id);
			// The key and VI are read from GameSystem when the job is built.
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
			del_success = func;
		}
		/// <summary>
		/// update is called on the parsed response after base.Success and before the callback.
		/// </summary>
		public override void Success(WWW www_)
		{
			base.Success(www_);
			openAllStillResponse resultResponse = ParseResponse<openAllStillResponse>(json);
			resultResponse.update();
			del_success (resultResponse, error);
		}
		/// <summary>
		/// Parses json again and does not call update.
		/// </summary>
		public override Struct.ApiStructBase GetResponse ()
		{
			return ParseResponse<openAllStillResponse>(json);
		}
	};
}}}
namespace WebClient {namespace API {namespace debug {
	public class openAllStillAPI : AppAPIRequest<openAllStillResponse>
	{
		public openAllStillAPI(){}
/// <summary>
/// このclassのメインのaccessor 
/// if you want to use API, call here!
/// </summary>
		public void Request(
				string session_id
				)
		{
			this.Request<openAllStill>(
				new openAllStill(
					new openAllStillRequest(
							session_id
							)
						, new openAllStill.DelegateOpenAllStill(this.Success)
						, new DelegateFailure(this.Failure)
						, new DelegateTimeOut(this.TimeOut)
				));
		}
	}
}}}
