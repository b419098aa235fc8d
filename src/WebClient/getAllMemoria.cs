/*
 * Sends a session id and a friend user id to debug/get_all_memoria. getAllMemoriaAPI.Request
 * creates the request object and the getAllMemoria job, and passes the job to the inherited
 * Request. The job's callbacks are this wrapper's Success, Failure and TimeOut. A successful reply
 * is parsed into getAllMemoriaResponse, whose single member is an int result, then updated and
 * handed to the success delegate.
 */
using System.Net;

using UnityEngine;
using WebClient.Struct;

namespace WebClient {namespace API {namespace debug {
	public class getAllMemoriaRequest
	{
	/// <summary>
	/// セッションID
	/// </summary>
		public string session_id;
	/// <summary>
	/// フレンドのユーザID
	/// </summary>
		public string friend_id;
		public getAllMemoriaRequest(
				string session_id,
				string friend_id
				){
			this.session_id = session_id;
			this.friend_id = friend_id;
		}
	}
}}}
namespace WebClient {namespace API {namespace debug {
	public class getAllMemoriaResponse : ApiStructBase
	{
		public int result;
	}
}}}
namespace WebClient {namespace API {namespace debug {
	public class getAllMemoria : ApiRequestBase
	{
		public delegate void DelegateGetAllMemoria(getAllMemoriaResponse res , ErrorClass error );
		DelegateGetAllMemoria del_success;
		protected string requestPath = "debug/get_all_memoria";
		public override string Path { get { return requestPath; } }
		/// <summary>
		/// The constructor posts session_id and friend_id and stores func. It sets no encryption
		/// key or VI.
		/// </summary>
		public getAllMemoria(getAllMemoriaRequest req, DelegateGetAllMemoria func, DelegateFailure failure, DelegateTimeOut time_out)
		: base(failure, time_out)
		{
			param = GetJobParam;
			param.addPostParam ("session_id", req.session_id);
			param.addPostParam ("friend_id", req.friend_id);
			del_success = func;
		}
		/// <summary>
		/// base.Success runs before json is read. The parsed response is updated, then passed with
		/// error to del_success.
		/// </summary>
		public override void Success(WWW www_)
		{
			base.Success(www_);
			getAllMemoriaResponse resultResponse = ParseResponse<getAllMemoriaResponse>(json);
			resultResponse.update();
			del_success (resultResponse, error);
		}
		/// <summary>
		/// Each call yields a freshly parsed, non-updated response.
		/// </summary>
		public override Struct.ApiStructBase GetResponse ()
		{
			return ParseResponse<getAllMemoriaResponse>(json);
		}
	};
}}}
namespace WebClient {namespace API {namespace debug {
	public class getAllMemoriaAPI : AppAPIRequest<getAllMemoriaResponse>
	{
		public getAllMemoriaAPI(){}
/// <summary>
/// このclassのメインのaccessor 
/// if you want to use API, call here!
/// </summary>
		public void Request(
				string session_id,
				string friend_id
				)
		{
			this.Request<getAllMemoria>(
				new getAllMemoria(
					new getAllMemoriaRequest(
							session_id,
							friend_id
							)
						, new getAllMemoria.DelegateGetAllMemoria(this.Success)
						, new DelegateFailure(this.Failure)
						, new DelegateTimeOut(this.TimeOut)
				));
		}
	}
}}}
