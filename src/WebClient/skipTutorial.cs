/*
 * Posts a session id and a user id to debug/skip_tutorial and returns an int result.
 * skipTutorialAPI.Request builds the request object and the skipTutorial job and submits it
 * through the inherited Request, with this wrapper's Success, Failure and TimeOut as callbacks. On
 * success json is parsed into skipTutorialResponse, update is called, and the stored delegate
 * receives it.
 */
using System.Net;

using UnityEngine;
using WebClient.Struct;

namespace WebClient {namespace API {namespace debug {
	public class skipTutorialRequest
	{
	/// <summary>
	/// セッションID
	/// </summary>
		public string session_id;
	/// <summary>
	/// ユーザID
	/// </summary>
		public string friend_id;
		public skipTutorialRequest(
				string session_id,
				string friend_id
				){
			this.session_id = session_id;
			this.friend_id = friend_id;
		}
	}
}}}
namespace WebClient {namespace API {namespace debug {
	public class skipTutorialResponse : ApiStructBase
	{
		public int result;
	}
}}}
namespace WebClient {namespace API {namespace debug {
	public class skipTutorial : ApiRequestBase
	{
		public delegate void DelegateSkipTutorial(skipTutorialResponse res , ErrorClass error );
		DelegateSkipTutorial del_success;
		protected string requestPath = "debug/skip_tutorial";
		public override string Path { get { return requestPath; } }
		/// <summary>
		/// session_id and friend_id are posted as strings. EncryptionKey and EncryptionVI are not
		/// assigned here.
		/// </summary>
		public skipTutorial(skipTutorialRequest req, DelegateSkipTutorial func, DelegateFailure failure, DelegateTimeOut time_out)
		: base(failure, time_out)
		{
			param = GetJobParam;
			param.addPostParam ("session_id", req.session_id);
			param.addPostParam ("friend_id", req.friend_id);
			del_success = func;
		}
		/// <summary>
		/// The delegate runs only after base.Success and update have finished.
		/// </summary>
		public override void Success(WWW www_)
		{
			base.Success(www_);
			skipTutorialResponse resultResponse = ParseResponse<skipTutorialResponse>(json);
			resultResponse.update();
			del_success (resultResponse, error);
		}
		/// <summary>
		/// Produces a new parsed object each call, without update.
		/// </summary>
		public override Struct.ApiStructBase GetResponse ()
		{
			return ParseResponse<skipTutorialResponse>(json);
		}
	};
}}}
namespace WebClient {namespace API {namespace debug {
	public class skipTutorialAPI : AppAPIRequest<skipTutorialResponse>
	{
		public skipTutorialAPI(){}
/// <summary>
/// このclassのメインのaccessor 
/// if you want to use API, call here!
/// </summary>
		public void Request(
				string session_id,
				string friend_id
				)
		{
			this.Request<skipTutorial>(
				new skipTutorial(
					new skipTutorialRequest(
							session_id,
							friend_id
							)
						, new skipTutorial.DelegateSkipTutorial(this.Success)
						, new DelegateFailure(this.Failure)
						, new DelegateTimeOut(this.TimeOut)
				));
		}
	}
}}}
