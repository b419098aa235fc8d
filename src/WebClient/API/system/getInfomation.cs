/*
 * Request job for system/get_infomation. The constructor posts session_id, platform and
 * information_id, sets IsEncryption to false, and assigns no key or IV. Success parses the reply
 * into getInfomationResponse, calls update, and invokes the stored callback with the response and
 * the inherited error.
 */
using UnityEngine;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.system
{
    public class getInfomation : ApiRequestBase
    {
        private DelegateGetInfomation del_success;

        protected string requestPath = "system/get_infomation";

        public delegate void DelegateGetInfomation(getInfomationResponse res, ErrorClass error);

        public getInfomation(
		   		getInfomationRequest req,
				DelegateGetInfomation func,
				DelegateFailure failure,
				DelegateTimeOut time_out)
			:base(failure, time_out)
        {
            param = GetJobParam; param.addPostParam("session_id", req.session_id);
            param.addPostParam("platform", req.platform);
            param.addPostParam("information_id", req.information_id);
			// This class and getInfomationList are the only requests in this set that switch
			// IsEncryption off.
			IsEncryption = false;

			del_success = func;
		}

		public override string Path { get { return requestPath; } }
        public override void Success(WWW www_)
		{
			base.Success(www_);
			getInfomationResponse response = ParseResponse<getInfomationResponse> (json);
			response.update();
			del_success.Invoke (response, error);
		}

		public override ApiStructBase GetResponse() {
			return ParseResponse<getInfomationResponse> (json);
		}
    }
   }
