/*
 * Sends the memoria power-up call for one item instance with a count and a memoria type.
 * powerupAPI.Request wraps the four arguments in a powerupRequest. The powerup constructor posts
 * them and sets the encryption key and IV from the global user parameters. A successful reply is
 * parsed as powerupResponse, updated, and passed with the inherited error to the stored callback.
 */
using UnityEngine;
using System;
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
	public class powerupRequest {
        public string session_id;
        public long instance_id;
        /// <summary>
        /// cnt is an int posted unchanged; this code checks neither zero nor negative values.
        /// </summary>
        public int cnt;
        public int memoria_type;

        /// <summary>
        /// Fields are assigned in parameter order and later posted in the same order.
        /// </summary>
        public powerupRequest(string session_id, long instance_id, int cnt, int memoria_type) {
            this.session_id = session_id;
            this.instance_id = instance_id;
            this.cnt = cnt;
            this.memoria_type = memoria_type;
        }
	}


	//------------------------------------------------------------------------
	//powerupAPI
	//------------------------------------------------------------------------
	/// <summary>
	/// リクエスト用
	/// </summary>
	public class powerup : ApiRequestBase
	{
		public delegate void DelegatePowerup(powerupResponse res, ErrorClass error);
		/// <summary>
		/// Called directly by Success; a null delegate throws after parsing.
		/// </summary>
		private DelegatePowerup del_success;

		protected string requestPath = "memoria/powerup";

		/// <summary>
		/// Initializes a new instance of the
		///  <see cref="powerup"/> class.
		/// </summary>
		/// <param name="func">Func.</param>
		public powerup(powerupRequest req, DelegatePowerup func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure,time_out) {
			// Four POST parameters are added; a null req throws before the first one.
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id);
			param.addPostParam("instance_id", req.instance_id);
			param.addPostParam("cnt", req.cnt);
			param.addPostParam("memoria_type", req.memoria_type);
			//セッションキーの生成
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			// Encryption values come from GameSystem at construction, so user parameters must
			// already be loaded.
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

			del_success = func;
		}

		override public string Path { 
			get{ 
				return requestPath;
			}
		}

		override public void Success(WWW www_) {
			// The base reply handling runs before json is parsed.
			base.Success (www_);
			powerupResponse res = ParseResponse<powerupResponse>(json);
			// update is applied before the callback so the receiver sees processed data.
			res.update();
			del_success (res, error);
		}

        public override ApiStructBase GetResponse()
        {
             // Parses json into a new powerupResponse, without update or the callback.
             return ParseResponse<powerupResponse>(json);
        }
	}

	/// <summary>
	/// Api
	/// </summary>
	public class powerupAPI : AppAPIRequest<powerupResponse>
	{
		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="powerupAPI"/> class.
		/// </summary>
		public powerupAPI()
		{
		}

		/// <summary>
		/// APIリクエスト.
		/// </summary>
		public void Request(
                string session_id,
                long instance_id,
                int cnt,
                int memoria_type
		)
		{
			//リクエスト
			Request<powerup>(
				new powerup(
					new powerupRequest(
                        session_id,
                        instance_id,
                        cnt,
                        memoria_type
					),
					Success,
					Failure,
					TimeOut
				)
			);
		}
	}


}
