/*
 * Sends the memoria evolution call for one item instance of a given memoria type.
 * evolutionAPI.Request packs the arguments into an evolutionRequest. The evolution constructor
 * copies them into POST parameters and sets the encryption key and IV from the global user
 * parameters. When the reply arrives, Success parses it into an evolutionResponse carrying item
 * costs, the updated equip data and bonus messages, runs update, then calls the stored callback
 * with the inherited error.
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
	public class evolutionRequest {
        /// <summary>
        /// instance_id is a long and memoria_type an int; both go to the server unchanged, and this
        /// code does not check their range.
        /// </summary>
        public string session_id;
        public long instance_id;
        public int memoria_type;

        public evolutionRequest(string session_id, long instance_id, int memoria_type) {
            this.session_id = session_id;
            this.instance_id = instance_id;
            this.memoria_type = memoria_type;
        }
	}

	/// <summary>
	/// 通信 レスポンス.
	/// </summary>
	public class evolutionResponse : ApiStructBase {
        /// <summary>
        /// The three payload fields are filled independently by ParseResponse; any of them may come
        /// back null if the reply omits it.
        /// </summary>
        public List<DicEvolutionCost> item_info;
        public EquipData equip_data;
        /// <summary>
        /// Each entry is one message string as sent by the server; this code neither formats nor
        /// counts them.
        /// </summary>
        public List<string> bonus_message;
	}

	//------------------------------------------------------------------------
	//evolutionAPI
	//------------------------------------------------------------------------
	/// <summary>
	/// リクエスト用
	/// </summary>
	public class evolution : ApiRequestBase
	{
		public delegate void DelegateEvolution(evolutionResponse res, ErrorClass error);
		/// <summary>
		/// Held from construction and called from Success with the parsed response; it is never
		/// checked for null.
		/// </summary>
		private DelegateEvolution del_success;

		protected string requestPath = "memoria/evolution";

		/// <summary>
		/// Initializes a new instance of the
		///  <see cref="evolution"/> class.
		/// </summary>
		/// <param name="func">Func.</param>
		public evolution(evolutionRequest req, DelegateEvolution func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure,time_out) {
			// The three POST parameters are added in the request's field order; a null req throws
			// before any is added.
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id);
			param.addPostParam("instance_id", req.instance_id);
			param.addPostParam("memoria_type", req.memoria_type);
			//セッションキーの生成
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			// Read from GameSystem at construction, so user parameters must be present before the
			// request is created.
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
			// Parsing happens only after base.Success has processed the WWW reply.
			evolutionResponse res = ParseResponse<evolutionResponse>(json);
			res.update();
			del_success (res, error);
		}

        public override ApiStructBase GetResponse()
        {
             // Re-parses json on each call and returns it as ApiStructBase, skipping update and
             // the callback.
             return ParseResponse<evolutionResponse>(json);
        }
	}

	/// <summary>
	/// Api
	/// </summary>
	public class evolutionAPI : AppAPIRequest<evolutionResponse>
	{
		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="evolutionAPI"/> class.
		/// </summary>
		public evolutionAPI()
		{
		}

		/// <summary>
		/// APIリクエスト.
		/// </summary>
		public void Request(
                string session_id,
                long instance_id,
                int memoria_type
		)
		{
			//リクエスト
			Request<evolution>(
				new evolution(
					new evolutionRequest(
                        session_id,
                        instance_id,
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
