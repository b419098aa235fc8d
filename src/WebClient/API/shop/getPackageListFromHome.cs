/*
 * Request job for shop/get_package_list_from_home. Construction posts session_id and
 * platform_type, sets the encryption key and IV from GameSystem's user parameters, and keeps the
 * typed success callback. Success then parses the reply into getPackageListFromHomeResponse, runs
 * its update, and passes it with the inherited error to that callback.
 */
using UnityEngine;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.shop
{
    public class getPackageListFromHome : ApiRequestBase
    {
        private DelegateGetPackageListFromHome del_success;

        protected string requestPath = "shop/get_package_list_from_home";

        public delegate void DelegateGetPackageListFromHome(getPackageListFromHomeResponse res, ErrorClass error);

        public getPackageListFromHome(
		   		getPackageListFromHomeRequest req,
				DelegateGetPackageListFromHome func,
				DelegateFailure failure,
				DelegateTimeOut time_out)
			:base(failure, time_out)
        {
            // param must be taken from GetJobParam before any addPostParam call, since every field
            // is added to that object.
            param = GetJobParam; param.addPostParam("session_id", req.session_id);
            param.addPostParam("platform_type", req.platform_type);
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

			del_success = func;
		}

		public override string Path { get { return requestPath; } }
        public override void Success(WWW www_)
		{
			base.Success(www_);
			getPackageListFromHomeResponse response = ParseResponse<getPackageListFromHomeResponse> (json);
			response.update();
			del_success.Invoke (response, error);
		}

		public override ApiStructBase GetResponse() {
			return ParseResponse<getPackageListFromHomeResponse> (json);
		}
    }
   }
