/*
 * Request job for system/get_game_version. It posts app_version and sets IsGameVersion to false.
 * Unlike the shop requests, it takes its encryption key from WebConfig.GAME_VERSION_KEY rather
 * than the user's api_key. Success parses the reply into getGameVersionResponse, runs update, and
 * invokes the stored callback.
 */
using UnityEngine;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.system
{
    public class getGameVersion : ApiRequestBase
    {
        private DelegateGetGameVersion del_success;

        protected string requestPath = "system/get_game_version";

        public delegate void DelegateGetGameVersion(getGameVersionResponse res, ErrorClass error);

        public getGameVersion(
		   		getGameVersionRequest req,
				DelegateGetGameVersion func,
				DelegateFailure failure,
				DelegateTimeOut time_out)
			:base(failure, time_out)
        {
            param = GetJobParam; param.addPostParam("app_version", req.app_version);
			IsGameVersion = false;
			// The same constant is set on both the request and its parameter object; this
			// constructor assigns no EncryptionVI.
			EncryptionKey = WebConfig.GAME_VERSION_KEY;
			param.KEY = WebConfig.GAME_VERSION_KEY;

			del_success = func;
		}

		public override string Path { get { return requestPath; } }
        public override void Success(WWW www_)
		{
			base.Success(www_);
			getGameVersionResponse response = ParseResponse<getGameVersionResponse> (json);
			response.update();
			del_success.Invoke (response, error);
		}

		public override ApiStructBase GetResponse() {
			return ParseResponse<getGameVersionResponse> (json);
		}
    }
   }
