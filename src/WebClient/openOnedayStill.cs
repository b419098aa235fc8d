/*
 * Sends a session id to debug/open_oneday_still with the user's api_key and api_vi as encryption
 * settings. openOnedayStillAPI.Request wraps the id in an openOnedayStillRequest, builds the
 * openOnedayStill job, and submits it through the inherited Request with this wrapper's Success,
 * Failure and TimeOut as callbacks. On success json is parsed into openOnedayStillResponse,
 * updated, and given to the delegate.
 */
using System.Net;

using UnityEngine;
using WebClient.Struct;

namespace WebClient {namespace API {namespace debug {
	public class openOnedayStillRequest
	{
	/// <summary>
	/// セッションID
	/// </summary>
		public string session_id;
		public openOnedayStillRequest(
				string session_id
				){
			this.session_id = session_id;
		}
	}
}}}
namespace WebClient {namespace API {namespace debug {
	public class openOnedayStillResponse : ApiStructBase
	{
		public int result;
	}
}}}
namespace WebClient {namespace API {namespace debug {
	public class openOnedayStill : ApiRequestBase
	{
		public delegate void DelegateOpenOnedayStill(openOnedayStillResponse res , ErrorClass error );
		DelegateOpenOnedayStill del_success;
		protected string requestPath = "debug/open_oneday_still";
		public override string Path { get { return requestPath; } }
		/// <summary>
		/// Only session_id is posted. The encryption values come from GameSystem's user_param at
		/// construction.
		/// </summary>
		public openOnedayStill(openOnedayStillRequest req, DelegateOpenOnedayStill func, DelegateFailure failure, DelegateTimeOut time_out)
		: base(failure, time_out)
		{
			param = GetJobParam;
			param.addPostParam ("session_id", req.session_id);
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
			del_success = func;
		}
		/// <summary>
		/// The callback receives the response after base.Success has run and update has been
		/// applied.
		/// </summary>
		public override void Success(WWW www_)
		{
			base.Success(www_);
			openOnedayStillResponse resultResponse = ParseResponse<openOnedayStillResponse>(json);
			resultResponse.update();
			del_success (resultResponse, error);
		}
		/// <summary>
		/// Each call re-parses json and skips update.
		/// </summary>
		public override Struct.ApiStructBase GetResponse ()
		{
			return ParseResponse<openOnedayStillResponse>(json);
		}
	};
}}}
namespace WebClient {namespace API {namespace debug {
	public class openOnedayStillAPI : AppAPIRequest<openOnedayStillResponse>
	{
		public openOnedayStillAPI(){}
/// <summary>
/// このclassのメインのaccessor 
/// if you want to use API, call here!
/// </summary>
		public void Request(
				string session_id
				)
		{
			this.Request<openOnedayStill>(
				new openOnedayStill(
					new openOnedayStillRequest(
							session_id
							)
						, new openOnedayStill.DelegateOpenOnedayStill(this.Success)
						, new DelegateFailure(this.Failure)
						, new DelegateTimeOut(this.TimeOut)
				));
		}
	}
}}}
