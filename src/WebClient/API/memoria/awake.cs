/*
 * Sends the memoria awake call for one base item. awakeAPI.Request packs its four arguments into
 * an awakeRequest. The awake constructor turns that request into POST parameters and reads the
 * encryption key and IV from the shared GameSystem user parameters. On a successful reply,
 * awake.Success parses the JSON into an awakeResponse, runs its update step and passes it to the
 * stored callback, which for awakeAPI is its own inherited Success.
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
	/// <summary>
	/// 通信 リクエスト.
	/// </summary>
	public class awakeRequest {
        /// <summary>
        /// Plain data holder; the awake constructor copies each field unchanged into a POST
        /// parameter of the same name, and material_ids is passed through as one string without
        /// being split or checked.
        /// </summary>
        public string session_id;
        public long base_id;
        public string material_ids;
        public int memoria_type;

        public awakeRequest(string session_id, long base_id, string material_ids, int memoria_type) {
            this.session_id = session_id;
            this.base_id = base_id;
            this.material_ids = material_ids;
            this.memoria_type = memoria_type;
        }
	}

	/// <summary>
	/// 通信 レスポンス.
	/// </summary>
	public class awakeResponse : ApiStructBase {
        /// <summary>
        /// Filled by ParseResponse from the reply JSON; it is the only payload field this response
        /// adds to ApiStructBase.
        /// </summary>
        public EquipData equip_data;

	}

	//------------------------------------------------------------------------
	//awakeAPI
	//------------------------------------------------------------------------
	/// <summary>
	/// リクエスト用
	/// </summary>
	public class awake : ApiRequestBase
	{
		public delegate void DelegateAwake(awakeResponse res, ErrorClass error);
		/// <summary>
		/// Set once in the constructor and invoked by Success without a null check, so passing a
		/// null delegate throws a NullReferenceException only after a successful reply.
		/// </summary>
		private DelegateAwake del_success;

		protected string requestPath = "memoria/awake";


		/// <summary>
		/// Initializes a new instance of the
		///  <see cref="awake"/> class.
		/// </summary>
		/// <param name="func">Func.</param>
		public awake(awakeRequest req, DelegateAwake func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure,time_out) {
			// req is dereferenced with no null check, so a null request throws here before
			// anything is queued.
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id);
			param.addPostParam("base_id", req.base_id);
			param.addPostParam("material_ids", req.material_ids);
			param.addPostParam("memoria_type", req.memoria_type);
			//セッションキーの生成
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			// Both values come from the GameSystem singleton at construction, so the user
			// parameters must already be loaded when the request object is built.
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

			del_success = func;
		}


		override public string Path { 
			get{ 
				return requestPath;
			}
		}

		override public void Success(WWW www_) {
			// The base handler runs first on the raw WWW reply; json and error used below are
			// inherited members read after it returns.
			base.Success (www_);
			awakeResponse res = ParseResponse<awakeResponse>(json);
			// update runs before the callback, so the receiver always gets the processed response.
			res.update();
			del_success (res, error);
		}

        public override ApiStructBase GetResponse()
        {
            // Parses json again into a new awakeResponse; unlike Success it neither calls update
            // nor invokes del_success.
            return ParseResponse<awakeResponse>(json);
        }
	}

	/// <summary>
	/// Api
	/// </summary>
	public class awakeAPI : AppAPIRequest<awakeResponse>
	{
		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="awakeAPI"/> class.
		/// </summary>
		public awakeAPI()
		{
		}

		/// <summary>
		/// APIリクエスト.
		/// </summary>
		public void Request(
                string session_id,
                long base_id,
                string material_ids,
                int memoria_type
		)
		{
			//リクエスト
			Request<awake>(
				new awake(
					new awakeRequest(
                        session_id,
                        base_id,
                        material_ids,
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
