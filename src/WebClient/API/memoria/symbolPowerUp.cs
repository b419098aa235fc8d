/*
 * Sends the symbol_power_up call for one symbol instance with a count and memoria type. The
 * symbolPowerUp constructor posts the four request fields and sets the encryption key and IV from
 * the global user parameters. On success the reply is parsed into a symbolPowerUpResponse holding
 * the symbol data and a list of SymbolResult entries, updated, and passed to the stored callback.
 */
using UnityEngine;
using System;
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
	public class symbolPowerUpRequest {
        public string session_id;
        public long instance_id;
        /// <summary>
        /// Posted unchanged as cnt; this code checks neither zero nor negative counts.
        /// </summary>
        public int cnt;
        public int memoria_type;

        public symbolPowerUpRequest(string session_id, long instance_id, int cnt, int memoria_type) {
            this.session_id = session_id;
            this.instance_id = instance_id;
            this.cnt = cnt;
            this.memoria_type = memoria_type;
        }
	}


	/*
	 * 通信 レスポンス.
	 */
	public class symbolPowerUpResponse : ApiStructBase {
        /// <summary>
        /// Field name symblo_data is used as it stands; ParseResponse fills it from the reply.
        /// </summary>
        public SymbolData symblo_data;
        public List<SymbolResult> result_list;
	}


	//------------------------------------------------------------------------
	//symbolPowerUpAPI
	//------------------------------------------------------------------------
	/// <summary>
	/// リクエスト用
	/// </summary>
	public class symbolPowerUp : ApiRequestBase
	{
		public delegate void DelegateSymbolPowerUp(symbolPowerUpResponse res, ErrorClass error);
		/// <summary>
		/// Invoked from Success without a null check.
		/// </summary>
		private DelegateSymbolPowerUp del_success;

		protected string requestPath = "memoria/symbol_power_up";

		/// <summary>
		/// Initializes a new instance of the
		///  <see cref="symbolPowerUp"/> class.
		/// </summary>
		/// <param name="func">Func.</param>
		public symbolPowerUp(symbolPowerUpRequest req, DelegateSymbolPowerUp func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure,time_out) {
			// A null req throws here, before any of the four parameters is added.
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id);
			param.addPostParam("instance_id", req.instance_id);
			param.addPostParam("cnt", req.cnt);
			param.addPostParam("memoria_type", req.memoria_type);
			//セッションキーの生成
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			// Encryption values come from GameSystem at construction time.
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
			// Parsing happens after base.Success has processed the WWW reply.
			symbolPowerUpResponse res = ParseResponse<symbolPowerUpResponse>(json);
			res.update();
			del_success (res, error);
		}

        public override ApiStructBase GetResponse()
        {
            // Re-parses json without update or the callback.
            return ParseResponse<symbolPowerUpResponse>(json);
        }
	}
}
