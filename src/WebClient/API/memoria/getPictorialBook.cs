/*
 * Fetches the memoria picture-book data, split into costume and weapon entries.
 * getPictorialBookAPI.Request builds a request holding only the session id. The getPictorialBook
 * constructor posts it and sets the encryption key and IV from the global user parameters. A
 * successful reply is parsed into two MemoriaBookData lists, updated, and passed to the stored
 * callback with the inherited error.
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
	public class getPictorialBookRequest {
        /// <summary>
        /// Sole request field; it is copied directly into the session_id POST parameter.
        /// </summary>
        public string session_id;

        public getPictorialBookRequest(string session_id) {
            this.session_id = session_id;
        }
	}


	/*
	 * 通信 レスポンス.
	 */
	public class getPictorialBookResponse : ApiStructBase {
        /// <summary>
        /// The two lists share one element type and are filled separately from their own JSON keys;
        /// either may be null if absent.
        /// </summary>
        public List<MemoriaBookData> costume_books;
        public List<MemoriaBookData> weapon_books;
	}


	//------------------------------------------------------------------------
	//getPictorialBookAPI　
	//------------------------------------------------------------------------
	/// <summary>
	/// リクエスト用
	/// </summary>
	public class getPictorialBook : ApiRequestBase
	{
		public delegate void DelegateGetPictorialBook(getPictorialBookResponse res, ErrorClass error);
		/// <summary>
		/// Stored once and called from Success without checking for null.
		/// </summary>
		private DelegateGetPictorialBook del_success;

		protected string requestPath = "memoria/get_pictorial_book";

		public getPictorialBook(getPictorialBookRequest req, DelegateGetPictorialBook func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure,time_out) {
			// A null req throws here, before any parameter is set.
			param = GetJobParam;
            param.addPostParam("session_id", req.session_id);
			//セッションキーの生成
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			// Read from GameSystem at construction time, so a session must exist first.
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
			// Runs after base.Success has dealt with the raw reply.
			getPictorialBookResponse res = ParseResponse<getPictorialBookResponse>(json);
			res.update();
			// update runs on the parsed response before the callback.
			del_success (res, error);
		}

        public override ApiStructBase GetResponse()
        {
            // Returns a separate parse of json without update or the callback.
            return ParseResponse<getPictorialBookResponse>(json);
        }
	}

	/// <summary>
	/// Api
	/// </summary>
	public class getPictorialBookAPI : AppAPIRequest<getPictorialBookResponse>
	{
		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="getPictorialBookAPI"/> class.
		/// </summary>
		public getPictorialBookAPI()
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
			Request<getPictorialBook>(
				new getPictorialBook(
					new getPictorialBookRequest(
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
