/*
 * Posts a session id and a user id to debug/recover_stamina and reports an int result.
 * recoverStaminaAPI.Request creates a recoverStaminaRequest and a recoverStamina job and submits
 * the job through the inherited Request. The wrapper's own Success, Failure and TimeOut receive
 * completion. On success json is parsed into recoverStaminaResponse, update is called, and the
 * stored delegate runs.
 */
using System.Net;

using UnityEngine;
using WebClient.Struct;

namespace WebClient {namespace API {namespace debug {
	public class recoverStaminaRequest
	{
	/// <summary>
	/// セッションID
	/// </summary>
		public string session_id;
	/// <summary>
	/// ユーザID
	/// </summary>
		public string friend_id;
		public recoverStaminaRequest(
				string session_id,
				string friend_id
				){
			this.session_id = session_id;
			this.friend_id = friend_id;
		}
	}
}}}
namespace WebClient {namespace API {namespace debug {
	public class recoverStaminaResponse : ApiStructBase
	{
		public int result;
	}
}}}
namespace WebClient {namespace API {namespace debug {
	public class recoverStamina : ApiRequestBase
	{
		public delegate void DelegateRecoverStamina(recoverStaminaResponse res , ErrorClass error );
		DelegateRecoverStamina del_success;
		protected string requestPath = "debug/recover_stamina";
		public override string Path { get { return requestPath; } }
		/// <summary>
		/// Posts session_id and friend_id as strings. This constructor sets no EncryptionKey or
		/// EncryptionVI.
		/// </summary>
		public recoverStamina(recoverStaminaRequest req, DelegateRecoverStamina func, DelegateFailure failure, DelegateTimeOut time_out)
		: base(failure, time_out)
		{
			param = GetJobParam;
			param.addPostParam ("session_id", req.session_id);
			param.addPostParam ("friend_id", req.friend_id);
			del_success = func;
		}
		/// <summary>
		/// Order: base.Success, parse json, update, then callback with the response and error.
		/// </summary>
		public override void Success(WWW www_)
		{
			base.Success(www_);
			recoverStaminaResponse resultResponse = ParseResponse<recoverStaminaResponse>(json);
			resultResponse.update();
			del_success (resultResponse, error);
		}
		/// <summary>
		/// Returns a freshly parsed, non-updated response on each call.
		/// </summary>
		public override Struct.ApiStructBase GetResponse ()
		{
			return ParseResponse<recoverStaminaResponse>(json);
		}
	};
}}}
namespace WebClient {namespace API {namespace debug {
	public class recoverStaminaAPI : AppAPIRequest<recoverStaminaResponse>
	{
		public recoverStaminaAPI(){}
/// <summary>
/// このclassのメインのaccessor 
/// if you want to use API, call here!
/// </summary>
		public void Request(
				string session_id,
				string friend_id
				)
		{
			this.Request<recoverStamina>(
				new recoverStamina(
					new recoverStaminaRequest(
							session_id,
							friend_id
							)
						, new recoverStamina.DelegateRecoverStamina(this.Success)
						, new DelegateFailure(this.Failure)
						, new DelegateTimeOut(this.TimeOut)
				));
		}
	}
}}}
