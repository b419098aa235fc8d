/*
 * Request job for system/resource_version. The constructor posts app_version, sets IsToTitle to
 * false, and assigns no encryption key or IV. Success parses the reply into
 * resourceVersionResponse, calls update on it, then invokes the stored callback with the response
 * and the inherited error.
 */
using UnityEngine;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.system
{
    public class resourceVersion : ApiRequestBase
    {
        private DelegateResourceVersion del_success;

        protected string requestPath = "system/resource_version";

        public delegate void DelegateResourceVersion(resourceVersionResponse res, ErrorClass error);

        public resourceVersion(
		   		resourceVersionRequest req,
				DelegateResourceVersion func,
				DelegateFailure failure,
				DelegateTimeOut time_out)
			:base(failure, time_out)
        {
            param = GetJobParam; param.addPostParam("app_version", req.app_version);
			// Among these requests, only resourceVersion changes IsToTitle.
			IsToTitle = false;

			del_success = func;
		}

		public override string Path { get { return requestPath; } }
        public override void Success(WWW www_)
		{
			base.Success(www_);
			resourceVersionResponse response = ParseResponse<resourceVersionResponse> (json);
			response.update();
			del_success.Invoke (response, error);
		}

		public override ApiStructBase GetResponse() {
			return ParseResponse<resourceVersionResponse> (json);
		}
    }
   }
