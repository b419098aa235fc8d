/*
 * Sends the set_main call, which takes one costume instance id and one weapon instance id.
 * setMainAPI.Request packs them with the session id into a setMainRequest. The setMain constructor
 * posts all three and sets the encryption key and IV from the global user parameters. A successful
 * reply is parsed into an int result, updated, and passed to the stored callback with the
 * inherited error.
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
	public class setMainRequest {
        public string session_id;
        /// <summary>
        /// The costume and weapon ids are both long and are posted under separate keys; this code
        /// does not check whether either id is valid.
        /// </summary>
        public long instance_id_cos;
        public long instance_id_weapon;

        public setMainRequest(string session_id, long instance_id_cos, long instance_id_weapon) {
            this.session_id = session_id;
            this.instance_id_cos = instance_id_cos;
            this.instance_id_weapon = instance_id_weapon;
        }
	}


	/*
	 * 通信 レスポンス.
	 */
	public class setMainResponse : ApiStructBase {
        /// <summary>
        /// Only payload field, passed to the callback without interpretation.
        /// </summary>
        public int result;
	}


	//------------------------------------------------------------------------
	//setMainAPI　
	//------------------------------------------------------------------------
	/// <summary>
	/// リクエスト用
	/// </summary>
	public class setMain : ApiRequestBase
	{
		public delegate void DelegateSetMain(setMainResponse res, ErrorClass error);
		/// <summary>
		/// Invoked from Success with no null check.
		/// </summary>
		private DelegateSetMain del_success;

		protected string requestPath = "memoria/set_main";

		public setMain(setMainRequest req, DelegateSetMain func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure,time_out) {
			param = GetJobParam;
			// A null req throws a NullReferenceException before any parameter is added.
			param.addPostParam("session_id", req.session_id);
			param.addPostParam("instance_id_cos", req.instance_id_cos);
			param.addPostParam("instance_id_weapon", req.instance_id_weapon);
			//セッションキーの生成
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			// Read from GameSystem when the request object is created, so user parameters must be
			// loaded first.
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
			// Parsing runs only after the base handler has processed the WWW reply.
			setMainResponse res = ParseResponse<setMainResponse>(json);
			res.update();
			del_success (res, error);
		}

        public override ApiStructBase GetResponse()
        {
            // Parses json again for base-typed callers, without update or del_success.
            return ParseResponse<setMainResponse>(json);
        }
	}

	/// <summary>
	/// Api
	/// </summary>
	public class setMainAPI : AppAPIRequest<setMainResponse>
	{
		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="setMainAPI"/> class.
		/// </summary>
		public setMainAPI()
		{
		}

		/// <summary>
		/// APIリクエスト.
		/// </summary>
		public void Request(
                string session_id,
                long instance_id_cos,
                long instance_id_weapon
		)
		{
			//リクエスト
			Request<setMain>(
				new setMain(
					new setMainRequest(
                        session_id,
                        instance_id_cos,
                        instance_id_weapon
					),
					Success,
					Failure,
					TimeOut
				)
			);
		}
	}


}
