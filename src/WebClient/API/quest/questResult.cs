using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using WebClient.Struct;
using WebClient.Crypto;
using UnityEngine;

namespace WebClient.API.quest
{
    /// <summary>
    /// mission_action is a string the caller has already built; it is sent without any checks or
    /// changes.
    /// </summary>
    public class questResultRequest {
        public string session_id;
        public string mission_action;
		/// <summary>
		/// resultStatus is camelCase and is sent under that exact key, unlike the other snake_case
		/// keys.
		/// </summary>
		public int resultStatus;

        public questResultRequest(string session_id, string mission_action, int resultStatus) {
            this.session_id = session_id;
            this.mission_action = mission_action;
			this.resultStatus = resultStatus;
        }
    }

    /// <summary>
    /// Quest result response
    /// </summary>
    public class questResultResponse : ApiStructBase {
        /// <summary>
        /// The rewards come back as several separate lists; any of them may be empty or missing,
        /// and callers have to handle each one.
        /// </summary>
        public int result;
        public List<GetItemData> drop;		// 入手したアイテム
        public int exp;						// 取得経験値
        public int rank_up;
        public int gold;					// 取得ゴールド
        public int total_exp;				// リザルト後の総経験値
        public int material;
        public List<EquipData> memoria;		// 取得メモリアデータ
        public List<ItemInfo> nodeath_reward;
        public List<ItemInfo> event_reward;
        public List<int> open_list;			// オープンしたミッションID配列
        /// <summary>
        /// banner is a plain string that is passed straight through.
        /// </summary>
        public string banner;
        public List<GetItemData> drop_leader_skill;
        public List<SummonData> summon_info;
    }

	/// <summary>
	/// Quest result
	/// </summary>
	public class questResult  : ApiRequestBase
	{
		/// <summary>
		/// The server path is fixed per class; Path only returns this field.
		/// </summary>
		protected string requestPath = "quest/quest_result";
		/// <summary>
		/// Gets the path of this api.
		/// </summary>
		/// <value>The path.</value>
		public override string Path{get { return requestPath; }}
		/// <summary>
		/// Raises the success event.
		/// </summary>
		/// <param name="www_">The finished request.</param>
		public override void Success(WWW www_)
		{
			// The base handler runs first, because json and error are inherited state read right
			// after it.
			base.Success(www_);

			questResultResponse res = ParseResponse<questResultResponse>(json);
			res.update();
			// The callback receives both the response and the error; neither is checked here.
			del_success(res,error);
		}

		/// <summary>
		/// Delegate of onSuccess
		/// </summary>
		public delegate void DelegateQuestResult(questResultResponse res, ErrorClass error);
		DelegateQuestResult del_success;
		/// <summary>
		/// Constructor of API
		/// </summary>
		/// <param name="req">Request param</param>
		/// <param name="func">Call back of success event</param>
		/// <param name="failure">Call back of failure event</param>
		/// <param name="time_out">Call back of timeout event</param>
		public questResult( questResultRequest req, DelegateQuestResult func, DelegateFailure failure, DelegateTimeOut time_out ) : base(failure,time_out) 
		{
			// The POST keys must match the server's names exactly, including the camelCase
			// resultStatus.
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id);
			param.addPostParam("mission_action", req.mission_action);
			param.addPostParam("resultStatus", req.resultStatus);

			// Key and IV come from the session at construction time, not when the request is sent.
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI  = GameSystem.instance.data_system.user_param.api_vi;
			del_success = func;
		}
		
		/// <summary>
		/// Returns a freshly parsed copy without update(), unlike the object passed in Success.
		/// </summary>
		public override ApiStructBase GetResponse()
		{
			return ParseResponse<questResultResponse>(json);
		}
	}

	/// <summary>
	/// Task of Quest result API
	/// </summary>
	public class questResultAPI : AppAPIRequest<questResultResponse>
	{
		/// <summary>
		/// Wires the inherited Success, Failure and TimeOut handlers into a new request object.
		/// </summary>
		public void Request(string session_id, string mission_action, int resultStatus)
		{
			Request(new questResult(
				new questResultRequest(session_id,mission_action,resultStatus),
				Success,
				Failure,
				TimeOut
			));
		}
	}
}
