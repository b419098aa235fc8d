/*
 * Sends the set_favorite call for one item instance of a given memoria type.
 * setFavoriteAPI.Request wraps the arguments in a setFavoriteRequest. The setFavorite constructor
 * posts them and sets the encryption key and IV from the global user parameters. On success the
 * reply is parsed into an int result, updated, and passed with the inherited error to the stored
 * callback. No favorite on or off flag is posted; only the instance id and type are sent.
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
	public class setFavoriteRequest {
        public string session_id;
        /// <summary>
        /// long instance id and int memoria_type are both posted unchanged.
        /// </summary>
        public long instance_id;
        public int memoria_type;

        public setFavoriteRequest(string session_id, long instance_id, int memoria_type) {
            this.session_id = session_id;
            this.instance_id = instance_id;
            this.memoria_type = memoria_type;
        }
	}


	/*
	 * 通信 レスポンス.
	 */
	public class setFavoriteResponse : ApiStructBase {
        /// <summary>
        /// Only payload field; its meaning is left to the callback.
        /// </summary>
        public int result;
	}


	//------------------------------------------------------------------------
	//setFavoriteAPI　
	//------------------------------------------------------------------------
	/// <summary>
	/// リクエスト用
	/// </summary>
	public class setFavorite : ApiRequestBase
	{
		public delegate void DelegateSetFavorite(setFavoriteResponse res, ErrorClass error);
		/// <summary>
		/// Called from Success without a null check.
		/// </summary>
		private DelegateSetFavorite del_success;

		protected string requestPath = "memoria/set_favorite";

		public setFavorite(setFavoriteRequest req, DelegateSetFavorite func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure,time_out) {
			param = GetJobParam;
			// Three POST parameters are added; a null req throws before the first.
			param.addPostParam("session_id", req.session_id);
			param.addPostParam("instance_id", req.instance_id);
			param.addPostParam("memoria_type", req.memoria_type);
			//セッションキーの生成
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			// Key and IV come from GameSystem at construction time.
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
			// Parsing follows base.Success, which handles the raw reply first.
			setFavoriteResponse res = ParseResponse<setFavoriteResponse>(json);
			res.update();
			del_success (res, error);
		}

        public override ApiStructBase GetResponse()
        {
            // Returns a new parse of json without update or the callback.
            return ParseResponse<setFavoriteResponse>(json);
        }
	}

	/// <summary>
	/// Api
	/// </summary>
	public class setFavoriteAPI : AppAPIRequest<setFavoriteResponse>
	{
		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="setFavoriteAPI"/> class.
		/// </summary>
		public setFavoriteAPI()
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
			Request<setFavorite>(
				new setFavorite(
					new setFavoriteRequest(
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
