/*
 * Restores memoria for one restoration id, such as one taken from the get_restoration_list reply.
 * restorationMemoriaAPI.Request packs the session id and restoration id into a request. The
 * restorationMemoria constructor posts both and sets the encryption key and IV from the global
 * user parameters. A successful reply is parsed into a result code and a list of EquipData,
 * updated, and handed to the stored callback.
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
	public class restorationMemoriaRequest {
        public string session_id;
        /// <summary>
        /// int id posted unchanged; this code does not check it against any list.
        /// </summary>
        public int restoration_id;

        public restorationMemoriaRequest(string session_id, int restoration_id) {
            this.session_id = session_id;
            this.restoration_id = restoration_id;
        }
	}


	/*
	 * 通信 レスポンス.
	 */
	public class restorationMemoriaResponse : ApiStructBase {
        public int result;
        /// <summary>
        /// Filled from the reply JSON; it is passed on even when empty or null.
        /// </summary>
        public List<EquipData> memoria_list;
	}


	//------------------------------------------------------------------------
	//restorationMemoriaAPI　
	//------------------------------------------------------------------------
	/// <summary>
	/// リクエスト用
	/// </summary>
	public class restorationMemoria : ApiRequestBase
	{
		public delegate void DelegateRestorationMemoria(restorationMemoriaResponse res, ErrorClass error);
		/// <summary>
		/// Stored from the constructor and called from Success with no null check.
		/// </summary>
		private DelegateRestorationMemoria del_success;

		protected string requestPath = "memoria/restoration_memoria";

		public restorationMemoria(restorationMemoriaRequest req, DelegateRestorationMemoria func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure,time_out) {
			param = GetJobParam;
            // Adds session_id then restoration_id; a null req throws before either.
            param.addPostParam("session_id", req.session_id);
			param.addPostParam("restoration_id", req.restoration_id);
			//セッションキーの生成
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			// Read from GameSystem at construction, so a session must already exist.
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
			// The base WWW handling runs first, then json is parsed.
			restorationMemoriaResponse res = ParseResponse<restorationMemoriaResponse>(json);
			res.update();
			del_success (res, error);
		}

        public override ApiStructBase GetResponse()
        {
            // Parses json again, skipping update and the callback.
            return ParseResponse<restorationMemoriaResponse>(json);
        }
	}

	/// <summary>
	/// Api
	/// </summary>
	public class restorationMemoriaAPI : AppAPIRequest<restorationMemoriaResponse>
	{
		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="restorationMemoriaAPI"/> class.
		/// </summary>
		public restorationMemoriaAPI()
		{
		}

		/// <summary>
		/// APIリクエスト.
		/// </summary>
		public void Request(
                string session_id,
                int restoration_id
		)
		{
			//リクエスト
			Request<restorationMemoria>(
				new restorationMemoria(
					new restorationMemoriaRequest(
                        session_id,
                        restoration_id
					),
					Success,
					Failure,
					TimeOut
				)
			);
		}
	}


}
