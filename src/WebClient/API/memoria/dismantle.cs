/*
 * Sends the memoria dismantle call with a costume string and a weapon string and returns the
 * resulting item list. dismantleAPI.Request wraps the three arguments in a dismantleRequest. The
 * dismantle constructor turns them into POST parameters and takes the encryption key and IV from
 * the global user parameters. On success the reply is parsed into a dismantleResponse, updated,
 * and passed with the inherited error to the stored callback.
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
	/// <summary>
	/// 通信 リクエスト.
	/// </summary>
	public class dismantleRequest {
        /// <summary>
        /// Copied unchanged into POST parameters of the same names; costume and weapon are sent as
        /// given strings, and this code applies no format or emptiness check to them.
        /// </summary>
        public string session_id;
        public string costume;
        public string weapon;

        public dismantleRequest(string session_id, string costume, string weapon) {
            this.session_id = session_id;
            this.costume = costume;
            this.weapon = weapon;
        }
	}

	/// <summary>
	/// 通信 レスポンス.
	/// </summary>
	public class dismantleResponse : ApiStructBase {
        /// <summary>
        /// List of DicEvolutionCost entries read from the reply; it stays null if ParseResponse
        /// finds no matching key, and callers should not assume it is non-empty.
        /// </summary>
        public List<DicEvolutionCost> item_info;
	}

	//------------------------------------------------------------------------
	//dismantleAPI
	//------------------------------------------------------------------------
	/// <summary>
	/// リクエスト用
	/// </summary>
	public class dismantle : ApiRequestBase
	{
		public delegate void DelegateDismantle(dismantleResponse res, ErrorClass error);
		/// <summary>
		/// Invoked directly in Success; a null delegate throws only after the reply has been
		/// parsed.
		/// </summary>
		private DelegateDismantle del_success;

		protected string requestPath = "memoria/dismantle";

		/// <summary>
		/// Initializes a new instance of the
		///  <see cref="dismantle"/> class.
		/// </summary>
		/// <param name="func">Func.</param>
		public dismantle(dismantleRequest req, DelegateDismantle func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure,time_out) {
			// Starts from the shared GetJobParam object and adds the three fields; a null req
			// throws a NullReferenceException here.
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id);
			param.addPostParam("costume", req.costume);
			param.addPostParam("weapon", req.weapon);
			//セッションキーの生成
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			// Key and IV are read when the request is constructed, so a session must already be
			// set up in GameSystem.
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

			del_success = func;
		}

		override public string Path { 
			get{ 
				return requestPath;
			}
		}

		override public void Success(WWW www_) {
			// Base handling of the WWW reply comes first, before json is parsed and error is
			// forwarded.
			base.Success (www_);
			dismantleResponse res = ParseResponse<dismantleResponse>(json);
			// update runs before the callback fires, so listeners see the processed result.
			res.update();
			del_success (res, error);
		}

        public override ApiStructBase GetResponse()
        {
             // Returns a fresh parse of json without update and without the callback, for callers
             // that read the result through the base type.
             return ParseResponse<dismantleResponse>(json);
        }
	}

	/// <summary>
	/// Api
	/// </summary>
	public class dismantleAPI : AppAPIRequest<dismantleResponse>
	{
		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="dismantleAPI"/> class.
		/// </summary>
		public dismantleAPI()
		{
		}

		/// <summary>
		/// APIリクエスト.
		/// </summary>
		public void Request(
                string session_id,
                string costume,
                string weapon
		)
		{
			//リクエスト
			Request<dismantle>(
				new dismantle(
					new dismantleRequest(
                        session_id,
                        costume,
                        weapon
					),
					Success,
					Failure,
					TimeOut
				)
			);
		}
	}


}
