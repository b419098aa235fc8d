/*
 * Issues the debug/get_all_episode request for a session and a friend user id.
 * getAllEpisodeAPI.Request packs both strings into a getAllEpisodeRequest and builds a
 * getAllEpisode job that posts them as session_id and friend_id. It submits the job through the
 * inherited Request, with this wrapper's Success, Failure and TimeOut as callbacks. A successful
 * reply is parsed into getAllEpisodeResponse, updated, and passed on.
 */
using System.Net;

using UnityEngine;
using WebClient.Struct;

namespace WebClient {namespace API {namespace debug {
	public class getAllEpisodeRequest
	{
	/// <summary>
	/// セッションID
	/// </summary>
		public string session_id;
	/// <summary>
	/// フレンドのユーザID
	/// </summary>
		public string friend_id;
		public getAllEpisodeRequest(
				string session_id,
				string friend_id
				){
			this.session_id = session_id;
			this.friend_id = friend_id;
		}
	}
}}}
namespace WebClient {namespace API {namespace debug {
	public class getAllEpisodeResponse : ApiStructBase
	{
		public int result;
	}
}}}
namespace WebClient {namespace API {namespace debug {
	public class getAllEpisode : ApiRequestBase
	{
		public delegate void DelegateGetAllEpisode(getAllEpisodeResponse res , ErrorClass error );
		DelegateGetAllEpisode del_success;
		protected string requestPath = "debug/get_all_episode";
		public override string Path { get { return requestPath; } }
		/// <summary>
		/// No EncryptionKey or EncryptionVI is assigned here; the job carries only the two posted
		/// fields and the stored delegate.
		/// </summary>
		public getAllEpisode(getAllEpisodeRequest req, DelegateGetAllEpisode func, DelegateFailure failure, DelegateTimeOut time_out)
		: base(failure, time_out)
		{
			param = GetJobParam;
			param.addPostParam ("session_id", req.session_id);
			param.addPostParam ("friend_id", req.friend_id);
			del_success = func;
		}
		/// <summary>
		/// Order: base.Success, parse json, update, then the delegate with the response and error.
		/// </summary>
		public override void Success(WWW www_)
		{
			base.Success(www_);
			getAllEpisodeResponse resultResponse = ParseResponse<getAllEpisodeResponse>(json);
			resultResponse.update();
			del_success (resultResponse, error);
		}
		/// <summary>
		/// Produces a new parsed object per call, without update.
		/// </summary>
		public override Struct.ApiStructBase GetResponse ()
		{
			return ParseResponse<getAllEpisodeResponse>(json);
		}
	};
}}}
namespace WebClient {namespace API {namespace debug {
	public class getAllEpisodeAPI : AppAPIRequest<getAllEpisodeResponse>
	{
		public getAllEpisodeAPI(){}
/// <summary>
/// このclassのメインのaccessor 
/// if you want to use API, call here!
/// </summary>
		public void Request(
				string session_id,
				string friend_id
				)
		{
			this.Request<getAllEpisode>(
				new getAllEpisode(
					new getAllEpisodeRequest(
							session_id,
							friend_id
							)
						, new getAllEpisode.DelegateGetAllEpisode(this.Success)
						, new DelegateFailure(this.Failure)
						, new DelegateTimeOut(this.TimeOut)
				));
		}
	}
}}}
