/*
 * Request job for shop/get_shop_list. Its constructor posts session_id and platform_type and
 * copies the encryption key and IV from GameSystem's user parameters. When the call succeeds,
 * Success parses the reply into getShopListResponse, runs update on it, and passes it with the
 * inherited error to the callback given at construction.
 */
using UnityEngine;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.shop
{
    public class getShopList : ApiRequestBase
    {
        private DelegateGetShopList del_success;

        protected string requestPath = "shop/get_shop_list";

        public delegate void DelegateGetShopList(getShopListResponse res, ErrorClass error);

        public getShopList(
		   		getShopListRequest req,
				DelegateGetShopList func,
				DelegateFailure failure,
				DelegateTimeOut time_out)
			:base(failure, time_out)
        {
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
			getShopListResponse response = ParseResponse<getShopListResponse> (json);
			response.update();
			del_success.Invoke (response, error);
		}

		/// <summary>
		/// Returns a freshly parsed getShopListResponse from json without calling update.
		/// </summary>
		public override ApiStructBase GetResponse() {
			return ParseResponse<getShopListResponse> (json);
		}
    }
   }
