/*
 * Fetches one login bonus by id for a session from user/get_login_bonus and returns its details to
 * a callback. getLoginBonusAPI.Request wraps session_id and login_bonus_id and queues a
 * getLoginBonus job wired to the wrapper's Success, Failure and TimeOut. The job posts both values
 * and assigns the key and IV from user_param. On success it parses json, calls update and invokes
 * the stored delegate.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using WebClient.Struct;

namespace WebClient.API.user
{
	public class getLoginBonusRequest
	{
		public string session_id;
		public int login_bonus_id;

		public getLoginBonusRequest(string session_id, int login_bonus_id)
		{
			this.session_id = session_id;
			this.login_bonus_id = login_bonus_id;
		}
	}

	/// <summary>
	/// Besides the result, bonus info and pick_up data, the reply gives the next bonus id with its
	/// next-day item info. It also carries the title, title frame and window colors as plain
	/// strings whose format the server decides.
	/// </summary>
	public class getLoginBonusResponse : ApiStructBase
	{
		public int result;
		public LoginBonusInfo login_bonus_info;
		public LoginBonusPickupData pick_up;
		public int next_login_bonus_id;
		public LoginBonusItemInfo next_day_login_bonus_data;
		public string title_color;
		public string title_frame_color;
		public string window_color;
	}

	public class getLoginBonus : ApiRequestBase
	{
		public delegate void DelegateGetLoginBonus( getLoginBonusResponse res, ErrorClass error);

		protected string requestPath = "user/get_login_bonus";

		private DelegateGetLoginBonus del_success;

		public getLoginBonus(getLoginBonusRequest req, DelegateGetLoginBonus func, DelegateFailure failure,DelegateTimeOut time_out) : base(failure,time_out)
		{
			param = GetJobParam;

			param.addPostParam("session_id",req.session_id);

			param.addPostParam("login_bonus_id",req.login_bonus_id);
			
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
	
			del_success = func;
		}

		override public string Path { get{ return requestPath;} }

		override public void Success(WWW www_)
		{
			base.Success(www_);

			getLoginBonusResponse response = ParseResponse<getLoginBonusResponse>(json);

			response.update();

			del_success(response, error);
		}

		override public ApiStructBase GetResponse()
		{
			return ParseResponse<getLoginBonusResponse>(json);
		}

	}

	public class getLoginBonusAPI : AppAPIRequest<getLoginBonusResponse> 
	{
		public getLoginBonusAPI() {}

		public void Request(string session_id,int login_bonus_id)
		{
			Request<getLoginBonus>(new getLoginBonus(new getLoginBonusRequest(session_id,login_bonus_id),Success,Failure,TimeOut));
		}

	}
}
