/*
 * Runs a test draw through debug/test_lottery for a lottery id and a pull count and gets back a
 * list of testLotteryData entries. testLotteryAPI.Request builds the request and the testLottery
 * job and submits it through the inherited Request. The wrapper's Success, Failure and TimeOut act
 * as callbacks. On success json is parsed into testLotteryResponse, updated, and delivered to the
 * stored delegate.
 */
using System.Net;
using System.Collections.Generic;

using UnityEngine;
using WebClient.Struct;

namespace WebClient {namespace API {namespace debug {
	public class testLotteryRequest
	{
	/// <summary>
	/// ガチャのID
	/// </summary>
		public int lottery_id;
	/// <summary>
	/// ガチャを引く回数
	/// </summary>
		public int pull_count;
		/// <summary>
		/// Both values are ints and are not range-checked, so a pull_count of zero or below is
		/// posted as given.
		/// </summary>
		public testLotteryRequest(
				int lottery_id,
				int pull_count
				){
			this.lottery_id = lottery_id;
			this.pull_count = pull_count;
		}
	}
}}}
namespace WebClient {namespace API {namespace debug {
	public class testLotteryResponse : ApiStructBase
	{
		/// <summary>
		/// Unlike the other debug replies here, result is a list, not an int.
		/// </summary>
		public List<testLotteryData> result;
	}
}}}
namespace WebClient {namespace API {namespace debug {
	/// <summary>
	/// ガチャを引く
	/// </summary>
	public class testLottery : ApiRequestBase
	{
		public delegate void DelegateTestLottery(testLotteryResponse res , ErrorClass error );
		DelegateTestLottery del_success;
		protected string requestPath = "debug/test_lottery";
		public override string Path { get { return requestPath; } }
		/// <summary>
		/// No session id or encryption settings are set; only lottery_id and pull_count are posted.
		/// </summary>
		public testLottery(testLotteryRequest req, DelegateTestLottery func, DelegateFailure failure, DelegateTimeOut time_out)
		: base(failure, time_out)
		{
			param = GetJobParam;
			param.addPostParam ("lottery_id", req.lottery_id);
			param.addPostParam ("pull_count", req.pull_count);
			del_success = func;
		}
		/// <summary>
		/// Order: base.Success, parse, update, then the delegate with the response and error.
		/// </summary>
		public override void Success(WWW www_)
		{
			base.Success(www_);
			testLotteryResponse resultResponse = ParseResponse<testLotteryResponse>(json);
			resultResponse.update();
			del_success (resultResponse, error);
		}
		public override Struct.ApiStructBase GetResponse ()
		{
			return ParseResponse<testLotteryResponse>(json);
		}
	};
}}}
namespace WebClient {namespace API {namespace debug {
	public class testLotteryAPI : AppAPIRequest<testLotteryResponse>
	{
		public testLotteryAPI(){}
/// <summary>
/// このclassのメインのaccessor 
/// if you want to use API, call here!
/// </summary>
		public void Request(
				int lottery_id,
				int pull_count
				)
		{
			this.Request<testLottery>(
				new testLottery(
					new testLotteryRequest(
							lottery_id,
							pull_count
							)
						, new testLottery.DelegateTestLottery(this.Success)
						, new DelegateFailure(this.Failure)
						, new DelegateTimeOut(this.TimeOut)
				));
		}
	}
}}}
