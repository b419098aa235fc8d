/*
 * Sends the memoria skill_level call for one base item. skillLevelAPI.Request packs five arguments
 * into a skillLevelRequest: the session id, base id, material id, magic-stone flag and memoria
 * type. The skillLevel constructor posts them and sets the encryption key and IV from the global
 * user parameters. On success the reply is parsed into item cost entries and updated equip data,
 * then updated and passed with the inherited error to the stored callback.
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
	public class skillLevelRequest {
        public string session_id;
        public long base_id;
        /// <summary>
        /// Here material_ids is a single long, so only one id can be sent per call, while the awake
        /// call posts its material_ids as a string.
        /// </summary>
        public long material_ids;
        /// <summary>
        /// Posted as an int; this code does not limit it to 0 and 1.
        /// </summary>
        public int is_magic_stone;
        public int memoria_type;

        /// <summary>
        /// Fields are assigned in parameter order and posted in the same order by the constructor.
        /// </summary>
        public skillLevelRequest(string session_id, long base_id, long material_ids, int is_magic_stone, int memoria_type) {
            this.session_id = session_id;
            this.base_id = base_id;
            this.material_ids = material_ids;
            this.is_magic_stone = is_magic_stone;
            this.memoria_type = memoria_type;
        }
	}


	/*
	 * 通信 レスポンス.
	 */
	public class skillLevelResponse : ApiStructBase {
        /// <summary>
        /// item_info and equip_data are filled independently from the reply and may each be null if
        /// missing.
        /// </summary>
        public List<DicEvolutionCost> item_info;
        public EquipData equip_data;
	}


	//------------------------------------------------------------------------
	//skillLevelAPI　
	//------------------------------------------------------------------------
	/// <summary>
	/// リクエスト用
	/// </summary>
	public class skillLevel : ApiRequestBase
	{
		public delegate void DelegateSkillLevel(skillLevelResponse res, ErrorClass error);
		/// <summary>
		/// Called from Success without a null check, so a null delegate throws after parsing.
		/// </summary>
		private DelegateSkillLevel del_success;

		protected string requestPath = "memoria/skill_level";

		/// <summary>
		/// Initializes a new instance of the
		///  <see cref="skillLevel"/> class.
		/// </summary>
		/// <param name="func">Func.</param>
		public skillLevel(skillLevelRequest req, DelegateSkillLevel func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure,time_out) {
			// Five POST parameters follow; a null req throws before any is added.
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id);
			param.addPostParam("base_id", req.base_id);
			param.addPostParam("material_ids", req.material_ids);
			param.addPostParam("is_magic_stone", req.is_magic_stone);
			param.addPostParam("memoria_type", req.memoria_type);
			//セッションキーの生成
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			// Key and IV are read from GameSystem at construction, so a session must already
			// exist.
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

			del_success = func;
		}

		override public string Path { 
			get{ 
				return requestPath;
			}
		}

		override public void Success(WWW www_) {
			// The base handler runs first, before json is parsed.
			base.Success (www_);
			skillLevelResponse res = ParseResponse<skillLevelResponse>(json);
			// update runs before the callback so listeners get processed data.
			res.update();
			del_success (res, error);
		}

        public override ApiStructBase GetResponse()
        {
            // Returns a new parse of json with no update and no callback.
            return ParseResponse<skillLevelResponse>(json);
        }
	}

	/// <summary>
	/// Api
	/// </summary>
	public class skillLevelAPI : AppAPIRequest<skillLevelResponse>
	{
		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="skillLevelAPI"/> class.
		/// </summary>
		public skillLevelAPI()
		{
		}

		/// <summary>
		/// APIリクエスト.
		/// </summary>
		public void Request(
                string session_id,
                long base_id,
                long material_ids,
                int is_magic_stone,
                int memoria_type
		)
		{
			//リクエスト
			Request<skillLevel>(
				new skillLevel(
					new skillLevelRequest(
                        session_id,
                        base_id,
                        material_ids,
                        is_magic_stone,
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
