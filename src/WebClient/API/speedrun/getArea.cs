/*
 * Request job for speedrun/get_area. The constructor posts only session_id and sets the encryption
 * key and IV from GameSystem's user parameters. Success parses the reply into getAreaResponse,
 * calls update on it, and invokes the stored callback with it and the inherited error.
 */
using UnityEngine;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.speedrun
{
    public class getArea : ApiRequestBase
    {
        private DelegateGetArea del_success;

        protected string requestPath = "speedrun/get_area";

        public delegate void DelegateGetArea(getAreaResponse res, ErrorClass error);

        public getArea(
		   		getAreaRequest req,
				DelegateGetArea func,
				DelegateFailure failure,
				DelegateTimeOut time_out)
			:base(failure, time_out)
        {
            // session_id is the only POST field for this endpoint.
            param = GetJobParam; param.addPostParam("session_id", req.session_id);
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

			del_success = func;
		}

		public override string Path { get { return requestPath; } }
        public override void Success(WWW www_)
		{
			base.Success(www_);
			getAreaResponse response = ParseResponse<getAreaResponse> (json);
			response.update();
			del_success.Invoke (response, error);
		}

		public override ApiStructBase GetResponse() {
			return ParseResponse<getAreaResponse> (json);
		}
    }
   }
