/*
 * Sends the memoria refresh_new call, which takes only a session id and returns an int result.
 * refreshNewAPI.Request builds the request. The refreshNew constructor posts the session id and
 * sets the encryption key and IV from the global user parameters. On success the reply is parsed
 * into a refreshNewResponse, updated, and passed to the stored callback with the inherited error.
 */
using UnityEngine;
using System.Net;
using ProjectTeate.Define;
using WebClient;
using WebClient.API;
using WebClient.Struct;

namespace WebClient.API.memoria
{
	/*
	 * 通信 リクエスト.
	 */
	public class refreshNewRequest {
        /// <summary>
        /// Only field; posted unchanged as session_id.
        /// </summary>
        public string session_id;

        public refreshNewRequest(string session_id) {
            this.session_id = session_id;
        }
	}


	/*
	 * 通信 レスポンス.
	 */
	public class refreshNewResponse : ApiStructBase {
        /// <summary>
        /// Only payload field; this code passes it on without interpreting its value.
        /// </summary>
        public int result;
	}


	//------------------------------------------------------------------------
	//refreshNewAPI　
	//------------------------------------------------------------------------
	/// <summary>
	/// リクエスト用
	/// </summary>
	public class refreshNew : ApiRequestBase
	{
		public delegate void DelegateRefreshNew(refreshNewResponse res, ErrorClass error);
		/// <summary>
		/// Invoked from Success without a null check.
		/// </summary>
		private DelegateRefreshNew del_success;

		protected string requestPath = "memoria/refresh_new";

		public refreshNew(refreshNewRequest req, DelegateRefreshNew func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure,time_out) {
			param = GetJobParam;
            // A null req throws a NullReferenceException here.
            param.addPostParam("session_id", req.session_id);
			//セッションキーの生成
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			// Key and IV are taken from GameSystem when the request is built.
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
			// Parsing happens only after base.Success has run.
			refreshNewResponse res = ParseResponse<refreshNewResponse>(json);
			res.update();
			del_success (res, error);
		}

        public override ApiStructBase GetResponse()
        {
            // Returns a fresh parse without update or invoking del_success.
            return ParseResponse<refreshNewResponse>(json);
        }
	}

	/// <summary>
	/// Api
	/// </summary>
	public class refreshNewAPI : AppAPIRequest<refreshNewResponse>
	{
		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="refreshNewAPI"/> class.
		/// </summary>
		public refreshNewAPI()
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
			Request<refreshNew>(
				new refreshNew(
					new refreshNewRequest(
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
