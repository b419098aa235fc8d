/*
 * Fetches the player's whole memoria inventory in one call that needs only a session id.
 * getAllInventoryAPI.Request builds a getAllInventoryRequest. The getAllInventory constructor
 * posts session_id and sets the encryption key and IV from the global user parameters. A
 * successful reply is parsed into six separate lists: weapons, costumes, symbols, characters,
 * defence party and summons. It is then updated and handed to the stored callback together with
 * the inherited error.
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
	public class getAllInventoryRequest {
        public string session_id;

        public getAllInventoryRequest(string session_id) {
            this.session_id = session_id;
        }
	}


	/*
	 * 通信 レスポンス.
	 */
	public class getAllInventoryResponse : ApiStructBase {
        /// <summary>
        /// Weapons and costumes share the EquipData type; the remaining lists each use their own
        /// data type, and every list is filled only from its matching JSON key.
        /// </summary>
        public List<EquipData> weapons;
        public List<EquipData> costumes;
        public List<SymbolData> symbols;
        public List<CharacterData> characters;
        public List<PartyUnitData> defence_party;
        public List<SummonData> summons;
	}


	//------------------------------------------------------------------------
	//getAllInventoryAPI　
	//------------------------------------------------------------------------
	/// <summary>
	/// リクエスト用
	/// </summary>
	public class getAllInventory : ApiRequestBase
	{
		/// <summary>
		/// Delegate type for the success path; the request's error is passed alongside the response
		/// rather than on a separate path.
		/// </summary>
		public delegate void DelegateGetAllInventory(getAllInventoryResponse res, ErrorClass error);
		private DelegateGetAllInventory del_success;

		protected string requestPath = "memoria/get_all_inventory";

		public getAllInventory(getAllInventoryRequest req, DelegateGetAllInventory func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure,time_out) {
			param = GetJobParam;
            // session_id is the only posted value; a null req throws here.
            param.addPostParam("session_id", req.session_id);
			//セッションキーの生成
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			// Encryption state comes from GameSystem when the object is built, so it must be set
			// up beforehand.
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

			del_success = func;
		}

		override public string Path { 
			get{ 
				return requestPath;
			}
		}

		override public void Success(WWW www_) {
			// The base reply handling runs before parsing, and json is read only after it.
			base.Success (www_);
			getAllInventoryResponse res = ParseResponse<getAllInventoryResponse>(json);
			// update is applied to the whole response before the callback runs.
			res.update();
			del_success (res, error);
		}

        public override ApiStructBase GetResponse()
        {
            // Returns a new parse of the same json, without update or the callback.
            return ParseResponse<getAllInventoryResponse>(json);
        }
	}

	//------------------------------------------------------------------------
	//getAllInventoryAPI　
	//------------------------------------------------------------------------
	/// <summary>
	/// APIクラス
	/// </summary>
	public class getAllInventoryAPI : AppAPIRequest<getAllInventoryResponse>
	{
		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="getAllInventoryAPI"/> class.
		/// </summary>
		public getAllInventoryAPI()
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
			Request<getAllInventory>(
                new getAllInventory(
                    new getAllInventoryRequest(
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
