/*
 * Asks the server for the mission ids linked to one memoria id. getMissionIdAPI.Request wraps the
 * session id and memoria id in a getMissionIdRequest, which the getMissionId constructor turns
 * into POST parameters. The encryption key and IV are taken from the global user parameters. On
 * success the reply is parsed into a result code and a list of int mission ids, updated, and
 * passed to the stored callback.
 */
using UnityEngine;
using System.Net;
using ProjectTeate.Define;
using System.Collections.Generic;
using WebClient;
using WebClient.API;
using WebClient.Struct;

namespace WebClient.API.memoria
{
	/*
	 * 通信 リクエスト.
	 */
	public class getMissionIdRequest {
        public string session_id;
        /// <summary>
        /// memoria_id is an int, while several other calls here identify items with long instance
        /// ids; it is posted unchanged.
        /// </summary>
        public int memoria_id;

        public getMissionIdRequest(string session_id, int memoria_id) {
            this.session_id = session_id;
            this.memoria_id = memoria_id;
        }
	}


	/*
	 * 通信 レスポンス.
	 */
	public class getMissionIdResponse : ApiStructBase {
        public int result;
        /// <summary>
        /// Filled from the reply JSON; an empty or missing list is not treated differently by this
        /// code.
        /// </summary>
        public List<int> mission_id_list;
	}


	//------------------------------------------------------------------------
	//getMissionIdAPI　
	//------------------------------------------------------------------------
	/// <summary>
	/// リクエスト用
	/// </summary>
	public class getMissionId : ApiRequestBase
	{
		public delegate void DelegateGetMissionId(getMissionIdResponse res, ErrorClass error);
		/// <summary>
		/// Invoked from Success with no null check.
		/// </summary>
		private DelegateGetMissionId del_success;

		protected string requestPath = "memoria/get_mission_id";

		public getMissionId(getMissionIdRequest req, DelegateGetMissionId func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure,time_out) {
			// Adds session_id and memoria_id to the shared parameter object; a null req throws
			// before either is added.
			param = GetJobParam;
            param.addPostParam("session_id", req.session_id);
			param.addPostParam("memoria_id", req.memoria_id);
			//セッションキーの生成
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			// Key and IV are read at construction from GameSystem, so they must be loaded first.
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

			del_success = func;
		}

		override public string Path { 
			get{ 
				return requestPath;
			}
		}

		override public void Success(WWW www_) {
			base.Success (www_);
			// Parsing follows the base WWW handling, which runs first.
			getMissionIdResponse res = ParseResponse<getMissionIdResponse>(json);
			res.update();
			del_success (res, error);
		}

        public override ApiStructBase GetResponse()
        {
            // Parses json again for base-typed callers, without update or invoking del_success.
            return ParseResponse<getMissionIdResponse>(json);
        }
	}

	/// <summary>
	/// Api
	/// </summary>
	public class getMissionIdAPI : AppAPIRequest<getMissionIdResponse>
	{
		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="getMissionIdAPI"/> class.
		/// </summary>
		public getMissionIdAPI()
		{
		}

		/// <summary>
		/// APIリクエスト.
		/// </summary>
		public void Request(
                string session_id, int memoria_id
		)
		{
			//リクエスト
			Request<getMissionId>(
				new getMissionId(
					new getMissionIdRequest(
                        session_id, memoria_id
					),
					Success,
					Failure,
					TimeOut
				)
			);
		}
	}


}
