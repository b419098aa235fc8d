/*
 * Requests launcher data from launcher/get_launcher for a session. getLauncher posts the session
 * ID with the encryption key and IV taken from the user parameters, and on success parses the
 * inherited json into a getLauncherResponse, calls update() and passes it with the inherited error
 * to the stored callback. getLauncherAPI is the caller-facing wrapper: its Request builds a new
 * getLauncher with the wrapper's inherited handlers and passes it to Request<T>.
 */
using UnityEngine;
using System;
using System.Net;
using ProjectTeate.Define;
using WebClient;
using WebClient.API;
using WebClient.Struct;

namespace WebClient.API.launcher
{
	//------------------------------------------------------------------------
	//getLauncherAPI
	//------------------------------------------------------------------------
	/// <summary>
	/// リクエスト用
	/// </summary>
	public class getLauncher : ApiRequestBase
	{
		public delegate void DelegateGetLauncher(getLauncherResponse res, ErrorClass error);
		/// <summary>
		/// Private here, and invoked without a null check, so func must not be null.
		/// </summary>
		private DelegateGetLauncher del_success;

		protected string requestPath = "launcher/get_launcher";

		/// <summary>
		/// Initializes a new instance of the
		///  <see cref="getLauncher"/> class.
		/// </summary>
		/// <param name="func">Func.</param>
		public getLauncher(getLauncherRequest req, DelegateGetLauncher func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure,time_out)
		{
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id);
			//セッションキーの生成
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			// Captured once at construction.
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

			del_success = func;
		}

		override public string Path { 
			get{ 
				return requestPath;
			}
		}

		override public void Success(WWW www_)
		{
			base.Success (www_);

			getLauncherResponse res = ParseResponse<getLauncherResponse>(json);
			res.update();

			del_success (res, error);
		}

        public override ApiStructBase GetResponse()
        {
            // Returns the parsed object without update() or the callback.
            return ParseResponse<getLauncherResponse>(json);
        }
    }
		
	/// <summary>
	/// Api
	/// </summary>
	public class getLauncherAPI : AppAPIRequest<getLauncherResponse>
	{
		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="getLauncherAPI"/> class.
		/// </summary>
		public getLauncherAPI()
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
			Request<getLauncher>(
				new getLauncher(
					new getLauncherRequest(session_id),
					Success,
					Failure,
					TimeOut
				)
			);
		}
	}
}
