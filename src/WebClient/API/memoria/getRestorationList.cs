/*
 * Fetches the list of memoria that can be restored. getRestorationListAPI.Request builds a request
 * with only the session id. The getRestorationList constructor posts that id and sets the
 * encryption key and IV from the global user parameters. On success the reply is parsed into a
 * result code and a list of RestorationData, updated, and passed to the stored callback. The
 * restoration_id values it returns are the kind of id restorationMemoria posts.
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
	public class getRestorationListRequest {
        /// <summary>
        /// Copied as is into the session_id POST parameter.
        /// </summary>
        public string session_id;

        public getRestorationListRequest(string session_id) {
            this.session_id = session_id;
        }
	}


	/*
	 * 通信 レスポンス.
	 */
	public class getRestorationListResponse : ApiStructBase {
        public int result;
        /// <summary>
        /// Filled from the reply; an empty list and a missing key both reach the callback without
        /// special handling.
        /// </summary>
        public List<RestorationData> restoration_list;
	}


	//------------------------------------------------------------------------
	//getRestorationListAPI　
	//------------------------------------------------------------------------
	/// <summary>
	/// リクエスト用
	/// </summary>
	public class getRestorationList : ApiRequestBase
	{
		public delegate void DelegateGetRestorationList(getRestorationListResponse res, ErrorClass error);
		/// <summary>
		/// Called from Success with the parsed response and inherited error; no null check is made.
		/// </summary>
		private DelegateGetRestorationList del_success;

		protected string requestPath = "memoria/get_restoration_list";

		public getRestorationList(getRestorationListRequest req, DelegateGetRestorationList func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure,time_out) {
			param = GetJobParam;
            // Only session_id is posted; a null req throws here.
            param.addPostParam("session_id", req.session_id);
			//セッションキーの生成
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			// Key and IV come from GameSystem at construction, so they must be set beforehand.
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
			// Parsing waits until base.Success has processed the WWW reply.
			getRestorationListResponse res = ParseResponse<getRestorationListResponse>(json);
			res.update();
			del_success (res, error);
		}

        public override ApiStructBase GetResponse()
        {
            // Re-parses json for base-typed callers; update and the callback are skipped.
            return ParseResponse<getRestorationListResponse>(json);
        }
	}

	/// <summary>
	/// Api
	/// </summary>
	public class getRestorationListAPI : AppAPIRequest<getRestorationListResponse>
	{
		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="getRestorationListAPI"/> class.
		/// </summary>
		public getRestorationListAPI()
		{
		}

		/// <summary>
		/// APIリクエスト.
		/// </summary>
		public void Request(
                string session_id
		)
		{
			//リクエスト
			Request<getRestorationList>(
				new getRestorationList(
					new getRestorationListRequest(
                        session_id
					),
					Success,
					Failure,
					TimeOut
				)
			);
		}
	}


}
