using UnityEngine;
using System;
using System.Net;
using ProjectTeate.Define;
using WebClient;
using WebClient.API;
using WebClient.Struct;

namespace WebClient.API.master
{
	/// <summary>
	/// 通信 リクエスト.
	/// </summary>
	public class getDictionaryRequest {}

	/// <summary>
	/// 通信 レスポンス.
	/// </summary>
	public class getDictionaryResponse : ApiStructBase {
        /// <summary>
        /// The whole master data set comes back in this one field. Its JSON key must stay
        /// "dictionary" for the parse to fill it.
        /// </summary>
        public AllDictionary dictionary;
	}

	//------------------------------------------------------------------------
	//getDictionaryAPI
	//------------------------------------------------------------------------
	/// <summary>
	/// リクエスト用
	/// </summary>
	public class getDictionary : ApiRequestBase
	{
		public delegate void DelegateGetDictionary(getDictionaryResponse res, ErrorClass error);
		private DelegateGetDictionary del_success;

		/// <summary>
		/// Relative endpoint path returned by Path.
		/// </summary>
		protected string requestPath = "master/get_dictionary";

		/// <summary>
		/// Initializes a new instance of the
		///  <see cref="getDictionary"/> class.
		/// </summary>
		/// <param name="func">Func.</param>
		public getDictionary(getDictionaryRequest req, DelegateGetDictionary func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure,time_out){
			//auth_key無し
			param = GetJobParam;
			// This is the only request here that turns IsGameVersion off. It also posts no
			// session_id and sets no EncryptionKey or EncryptionVI, so it can be sent before a
			// session exists.
			IsGameVersion = false;

			del_success = func;
		}

		override public string Path { 
			get{ 
				return requestPath;
			}
		}

		//レスポンス確認用
		override public void Success(WWW www_) {
			// json and error are only read after base.Success has run, so this call stays first.
			base.Success (www_);
			getDictionaryResponse res = ParseResponse<getDictionaryResponse>(json);
			// update() runs before the callback receives the response.
			res.update();

			del_success (res, error);
		}

        public override ApiStructBase GetResponse()
        {
            // Re-parses json on each call and does not run update().
            return ParseResponse<getDictionaryResponse>(json);
        }
	}

	/// <summary>
	/// Api
	/// </summary>
	public class getDictionaryAPI : AppAPIRequest<getDictionaryResponse>
	{
		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="getDictionaryAPI"/> class.
		/// </summary>
		public getDictionaryAPI()
		{
		}

		/// <summary>
		/// APIリクエスト.
		/// </summary>
		public void Request()
		{
            // The request object carries no fields. The call only names the endpoint.
            Request<getDictionary>(
				new getDictionary(
					new getDictionaryRequest(),
					Success,
                    Failure,
                    TimeOut
				)
			);
		}
	}


}
