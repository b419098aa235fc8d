/*
 * Sets a win-streak count for a user through debug/victory_streak_controller, posting a friend id
 * and a victory_streak value. victoryStreakControllerAPI.Request builds the request and the
 * victoryStreakController job and submits it through the inherited Request with the wrapper's
 * Success, Failure and TimeOut as callbacks. A successful reply is parsed into
 * victoryStreakControllerResponse, updated, and passed on.
 */
using System.Net;

using UnityEngine;
using WebClient.Struct;

namespace WebClient {namespace API {namespace debug {
	public class victoryStreakControllerRequest
	{
	/// <summary>
	/// FRIEND ID
	/// </summary>
		public string friend_id;
	/// <summary>
	/// 連勝数
	/// </summary>
		public int victory_streak;
		/// <summary>
		/// victory_streak is an int stored without checks, so negative values reach the POST body
		/// unchanged.
		/// </summary>
		public victoryStreakControllerRequest(
				string friend_id,
				int victory_streak
				){
			this.friend_id = friend_id;
			this.victory_streak = victory_streak;
		}
	}
}}}
namespace WebClient {namespace API {namespace debug {
	public class victoryStreakControllerResponse : ApiStructBase
	{
		public int result;
	}
}}}
namespace WebClient {namespace API {namespace debug {
	public class victoryStreakController : ApiRequestBase
	{
		public delegate void DelegateVictoryStreakController(victoryStreakControllerResponse res , ErrorClass error );
		DelegateVictoryStreakController del_success;
		protected string requestPath = "debug/victory_streak_controller";
		public override string Path { get { return requestPath; } }
		/// <summary>
		/// Only friend_id and victory_streak are posted. No session id, EncryptionKey or
		/// EncryptionVI is set.
		/// </summary>
		public victoryStreakController(victoryStreakControllerRequest req, DelegateVictoryStreakController func, DelegateFailure failure, DelegateTimeOut time_out)
		: base(failure, time_out)
		{
			param = GetJobParam;
			param.addPostParam ("friend_id", req.friend_id);
			param.addPostParam ("victory_streak", req.victory_streak);
			del_success = func;
		}
		/// <summary>
		/// base.Success returns first, then json is parsed and updated before del_success is
		/// invoked with the response and the inherited error.
		/// </summary>
		public override void Success(WWW www_)
		{
			base.Success(www_);
			victoryStreakControllerResponse resultResponse = ParseResponse<victoryStreakControllerResponse>(json);
			resultResponse.update();
			del_success (resultResponse, error);
		}
		/// <summary>
		/// Re-parses json on each call and does not call update.
		/// </summary>
		public override Struct.ApiStructBase GetResponse ()
		{
			return ParseResponse<victoryStreakControllerResponse>(json);
		}
	};
}}}
namespace WebClient {namespace API {namespace debug {
	public class victoryStreakControllerAPI : AppAPIRequest<victoryStreakControllerResponse>
	{
		public victoryStreakControllerAPI(){}
/// <summary>
/// このclassのメインのaccessor 
/// if you want to use API, call here!
/// </summary>
		public void Request(
				string friend_id,
				int victory_streak
				)
		{
			this.Request<victoryStreakController>(
				new victoryStreakController(
					new victoryStreakControllerRequest(
							friend_id,
							victory_streak
							)
						, new victoryStreakController.DelegateVictoryStreakController(this.Success)
						, new DelegateFailure(this.Failure)
						, new DelegateTimeOut(this.TimeOut)
				));
		}
	}
}}}
