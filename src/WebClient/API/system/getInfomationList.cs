/*
 * Request job for system/get_infomation_list. Its constructor posts session_id and platform, sets
 * IsEncryption to false, and assigns no key or IV. Success parses the reply into
 * getInfomationListResponse, runs update on it, and passes the result with the inherited error to
 * the callback stored at construction.
 */
using UnityEngine;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.system
{
    public class getInfomationList : ApiRequestBase
    {
        private DelegateGetInfomationList del_success;

        protected string requestPath = "system/get_infomation_list";

        public delegate void DelegateGetInfomationList(getInfomationListResponse res, ErrorClass error);

        public getInfomationList(
		   		getInfomationListRequest req,
				DelegateGetInfomationList func,
				DelegateFailure failure,
				DelegateTimeOut time_out)
			:base(failure, time_out)
        {
            // Posts the same fields as getInfomation, minus information_id.
            param = GetJobParam; param.addPostParam("session_id", req.session_id);
            param.addPostParam("platform", req.platform);
			IsEncryption = false;

			del_success = func;
		}

		public override string Path { get { return requestPath; } }
        public override void Success(WWW www_)
		{
			base.Success(www_);
			getInfomationListResponse response = ParseResponse<getInfomationListResponse> (json);
			response.update();
			del_success.Invoke (response, error);
		}

		public override ApiStructBase GetResponse() {
			return ParseResponse<getInfomationListResponse> (json);
		}
    }
   }
