/*
 * Calls debug/limit_break_memoria with a session id and a friend user id and returns an int
 * result. limitBreakMemoriaAPI.Request builds a limitBreakMemoriaRequest and a limitBreakMemoria
 * job, routing completion to the wrapper's Success, Failure and TimeOut. On success the job parses
 * json into limitBreakMemoriaResponse, calls update, and invokes the delegate supplied at
 * construction together with the inherited error.
 */
using System.Net;

using UnityEngine;
using WebClient.Struct;

namespace WebClient {namespace API {namespace debug {
	public class limitBreakMemoriaRequest
	{
	/// <summary>
	/// セッションID
	/// </summary>
		public string session_id;
	/// <summary>
	/// フレンドのユーザID
	/// </summary>
		public string friend_id;
		public limitBreakMemoriaRequest(
				string session_id,
				string friend_id
				){
			this.session_id = session_id;
			this.friend_id = friend_id;
		}
	}
}}}
namespace WebClient {namespace API {namespace debug {
	public class limitBreakMemoriaResponse : ApiStructBase
	{
		public int result;
	}
}}}
namespace WebClient {namespace API {namespace debug {
	public class limitBreakMemoria : ApiRequestBase
	{
		public delegate void DelegateLimitBreakMemoria(limitBreakMemoriaResponse res , ErrorClass error );
		DelegateLimitBreakMemoria del_success;
		protected string requestPath = "debug/limit_break_memoria";
		public override string Path { get { return requestPath; } }
		/// <summary>
		/// Both fields go out as strings under the keys session_id and friend_id. EncryptionKey and
		/// EncryptionVI are not assigned in this constructor.
		/// </summary>
		public limitBreakMemoria(limitBreakMemoriaRequest req, DelegateLimitBreakMemoria func, DelegateFailure failure, DelegateTimeOut time_out)
		: base(failure, time_out)
		{
			param = GetJobParam;
			param.addPostParam ("session_id", req.session_id);
			param.addPostParam ("friend_id", req.friend_id);
			del_success = func;
		}
		/// <summary>
		/// The delegate fires only after base.Success and update have both completed.
		/// </summary>
		public override void Success(WWW www_)
		{
			base.Success(www_);
			limitBreakMemoriaResponse resultResponse = ParseResponse<limitBreakMemoriaResponse>(json);
			resultResponse.update();
			del_success (resultResponse, error);
		}
		/// <summary>
		/// Re-parses json on every call, skipping update.
		/// </summary>
		public override Struct.ApiStructBase GetResponse ()
		{
			return ParseResponse<limitBreakMemoriaResponse>(json);
		}
	};
}}}
namespace WebClient {namespace API {namespace debug {
	public class limitBreakMemoriaAPI : AppAPIRequest<limitBreakMemoriaResponse>
	{
		public limitBreakMemoriaAPI(){}
/// <summary>
/// このclassのメインのaccessor 
/// if you want to use API, call here!
/// </summary>
		public void Request(
				string session_id,
				string friend_id
				)
		{
			this.Request<limitBreakMemoria>(
				new limitBreakMemoria(
					new limitBreakMemoriaRequest(
							session_id,
							friend_id
							)
						, new limitBreakMemoria.DelegateLimitBreakMemoria(this.Success)
						, new DelegateFailure(this.Failure)
						, new DelegateTimeOut(this.TimeOut)
				));
		}
	}
}}}
