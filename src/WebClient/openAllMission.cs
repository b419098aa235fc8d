/*
 * Posts a session id and a mission id to debug/open_all_mission, encrypting with the user's
 * api_key and api_vi. openAllMissionAPI.Request constructs the request and the openAllMission job
 * and hands the job to the inherited Request. Success, Failure and TimeOut of the wrapper serve as
 * callbacks. On success json is parsed into openAllMissionResponse, updated, and delivered to the
 * stored delegate.
 */
using System.Net;

using UnityEngine;
using WebClient.Struct;

namespace WebClient {namespace API {namespace debug {
	public class openAllMissionRequest
	{
	/// <summary>
	/// セッションID
	/// </summary>
		public string session_id;
	/// <summary>
	/// ミッションID(０はすべてから開始)
	/// </summary>
		public int mission_id;
		/// <summary>
		/// mission_id is stored as given. The client performs no range check before it is posted as
		/// an int.
		/// </summary>
		public openAllMissionRequest(
				string session_id,
				int mission_id
				){
			this.session_id = session_id;
			this.mission_id = mission_id;
		}
	}
}}}
namespace WebClient {namespace API {namespace debug {
	public class openAllMissionResponse : ApiStructBase
	{
		public int result;
	}
}}}
namespace WebClient {namespace API {namespace debug {
	public class openAllMission : ApiRequestBase
	{
		public delegate void DelegateOpenAllMission(openAllMissionResponse res , ErrorClass error );
		DelegateOpenAllMission del_success;
		protected string requestPath = "debug/open_all_mission";
		public override string Path { get { return requestPath; } }
		public openAllMission(openAllMissionRequest req, DelegateOpenAllMission func, DelegateFailure failure, DelegateTimeOut time_out)
		: base(failure, time_out)
		{
			param = GetJobParam;
			param.addPostParam ("session_id", req.session_id);
			param.addPostParam ("mission_id", req.mission_id);
			// Encryption values are copied from GameSystem's user_param at construction time, not
			// when the request is sent.
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
			del_success = func;
		}
		/// <summary>
		/// Sequence: base.Success, parse, update, then the delegate with the response and error.
		/// </summary>
		public override void Success(WWW www_)
		{
			base.Success(www_);
			openAllMissionResponse resultResponse = ParseResponse<openAllMissionResponse>(json);
			resultResponse.update();
			del_success (resultResponse, error);
		}
		/// <summary>
		/// Returns a new parse of json each time, without update.
		/// </summary>
		public override Struct.ApiStructBase GetResponse ()
		{
			return ParseResponse<openAllMissionResponse>(json);
		}
	};
}}}
namespace WebClient {namespace API {namespace debug {
	public class openAllMissionAPI : AppAPIRequest<openAllMissionResponse>
	{
		public openAllMissionAPI(){}
/// <summary>
/// このclassのメインのaccessor 
/// if you want to use API, call here!
/// </summary>
		public void Request(
				string session_id,
				int mission_id
				)
		{
			this.Request<openAllMission>(
				new openAllMission(
					new openAllMissionRequest(
							session_id,
							mission_id
							)
						, new openAllMission.DelegateOpenAllMission(this.Success)
						, new DelegateFailure(this.Failure)
						, new DelegateTimeOut(this.TimeOut)
				));
		}
	}
}}}
