/*
 * Runs the tutorial gatsha lottery for a session through tutorial/gatsha_lottery and returns the
 * outcome to a callback. gatshaLotteryAPI.Request builds the request and queues a gatshaLottery
 * job wired to the wrapper's Success, Failure and TimeOut. The job posts only session_id and
 * assigns the key and IV held in user_param. Its reply carries a gatsha list, new_character ids, a
 * result and new_still.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using WebClient.Struct;

namespace WebClient.API.tutorial
{
	public class gatshaLotteryRequest
	{
		public string session_id;

		public gatshaLotteryRequest(string session_id)
		{
			this.session_id = session_id;
		}
	}

	public class gatshaLotteryResponse : ApiStructBase
	{
		public List<GatshaData> gatsha;
		public List<int> new_character;
		public int result;
		public int new_still;
	}

	public class gatshaLottery : ApiRequestBase
	{
		public delegate void DelegateGatshaLottery( gatshaLotteryResponse res, ErrorClass error);

		protected string requestPath = "tutorial/gatsha_lottery";

		private DelegateGatshaLottery del_success;

		public gatshaLottery(gatshaLotteryRequest req, DelegateGatshaLottery func, DelegateFailure failure,DelegateTimeOut time_out) : base(failure,time_out)
		{
			param = GetJobParam;

			param.addPostParam("session_id",req.session_id);
			
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
	
			del_success = func;
		}

		override public string Path { get{ return requestPath;} }

		override public void Success(WWW www_)
		{
			base.Success(www_);

			gatshaLotteryResponse response = ParseResponse<gatshaLotteryResponse>(json);

			// update runs before del_success, so the callback receives the response after update
			// has processed it; GetResponse below skips this call.
			response.update();

			del_success(response, error);
		}

		override public ApiStructBase GetResponse()
		{
			return ParseResponse<gatshaLotteryResponse>(json);
		}

	}

	public class gatshaLotteryAPI : AppAPIRequest<gatshaLotteryResponse> 
	{
		public gatshaLotteryAPI() {}

		public void Request(string session_id)
		{
			Request<gatshaLottery>(new gatshaLottery(new gatshaLotteryRequest(session_id),Success,Failure,TimeOut));
		}

	}
}
