/*
 * Sends only a friend user id to debug/pull_speed_run_still and receives an int result plus a
 * still_id. pullSpeedRunStillAPI.Request builds the request and the pullSpeedRunStill job and
 * passes the job to the inherited Request. The wrapper's Success, Failure and TimeOut serve as
 * callbacks. On success the reply is parsed, updated, and delivered with the error value.
 */
using System.Net;

using UnityEngine;
using WebClient.Struct;

namespace WebClient {namespace API {namespace debug {
	public class pullSpeedRunStillRequest
	{
	/// <summary>
	/// フレンドのユーザID
	/// </summary>
		public string friend_id;
		public pullSpeedRunStillRequest(
				string friend_id
				){
			this.friend_id = friend_id;
		}
	}
}}}
namespace WebClient {namespace API {namespace debug {
	public class pullSpeedRunStillResponse : ApiStructBase
	{
		public int result;
		public int still_id;
	}
}}}
namespace WebClient {namespace API {namespace debug {
	public class pullSpeedRunStill : ApiRequestBase
	{
		public delegate void DelegatePullSpeedRunStill(pullSpeedRunStillResponse res , ErrorClass error );
		DelegatePullSpeedRunStill del_success;
		protected string requestPath = "debug/pull_speed_run_still";
		public override string Path { get { return requestPath; } }
		/// <summary>
		/// No session_id is posted and no encryption key or VI is assigned; friend_id is the only
		/// field.
		/// </summary>
		public pullSpeedRunStill(pullSpeedRunStillRequest req, DelegatePullSpeedRunStill func, DelegateFailure failure, DelegateTimeOut time_out)
		: base(failure, time_out)
		{
			param = GetJobParam;
			param.addPostParam ("friend_id", req.friend_id);
			del_success = func;
		}
		/// <summary>
		/// base.Success must return before json is parsed. update precedes the delegate call.
		/// </summary>
		public override void Success(WWW www_)
		{
			base.Success(www_);
			pullSpeedRunStillResponse resultResponse = ParseResponse<pullSpeedRunStillResponse>(json);
			resultResponse.update();
			del_success (resultResponse, error);
		}
		/// <summary>
		/// Parses json again without update.
		/// </summary>
		public override Struct.ApiStructBase GetResponse ()
		{
			return ParseResponse<pullSpeedRunStillResponse>(json);
		}
	};
}}}
namespace WebClient {namespace API {namespace debug {
	public class pullSpeedRunStillAPI : AppAPIRequest<pullSpeedRunStillResponse>
	{
		public pullSpeedRunStillAPI(){}
/// <summary>
/// このclassのメインのaccessor 
/// if you want to use API, call here!
/// </summary>
		public void Request(
				string friend_id
				)
		{
			this.Request<pullSpeedRunStill>(
				new pullSpeedRunStill(
					new pullSpeedRunStillRequest(
							friend_id
							)
						, new pullSpeedRunStill.DelegatePullSpeedRunStill(this.Success)
						, new DelegateFailure(this.Failure)
						, new DelegateTimeOut(this.TimeOut)
				));
		}
	}
}}}
