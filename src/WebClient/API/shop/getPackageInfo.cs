/*
 * Request job for shop/get_package_info. The constructor posts session_id and package_id from
 * getPackageInfoRequest and takes the encryption key and IV from the user parameters held by
 * GameSystem. Success parses the reply into getPackageInfoResponse, calls update on it, then
 * invokes the stored callback with the inherited error.
 */
using UnityEngine;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.shop
{
    public class getPackageInfo : ApiRequestBase
    {
        private DelegateGetPackageInfo del_success;

        protected string requestPath = "shop/get_package_info";

        public delegate void DelegateGetPackageInfo(getPackageInfoResponse res, ErrorClass error);

        public getPackageInfo(
		   		getPackageInfoRequest req,
				DelegateGetPackageInfo func,
				DelegateFailure failure,
				DelegateTimeOut time_out)
			:base(failure, time_out)
        {
            param = GetJobParam; param.addPostParam("session_id", req.session_id);
            param.addPostParam("package_id", req.package_id);
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

			del_success = func;
		}

		public override string Path { get { return requestPath; } }
        public override void Success(WWW www_)
		{
			base.Success(www_);
			getPackageInfoResponse response = ParseResponse<getPackageInfoResponse> (json);
			response.update();
			del_success.Invoke (response, error);
		}

		/// <summary>
		/// Parses the stored json again into a new object; unlike Success, it does not call update
		/// or invoke the callback.
		/// </summary>
		public override ApiStructBase GetResponse() {
			return ParseResponse<getPackageInfoResponse> (json);
		}
    }
   }
