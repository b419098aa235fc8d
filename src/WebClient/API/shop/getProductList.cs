/*
 * Request job for shop/get_product_list. The constructor posts session_id and manage_shop_id,
 * applies the encryption key and IV from GameSystem's user_param, and stores the success callback.
 * Success parses the reply into getProductListResponse, calls update on it, and invokes that
 * callback with the response and the inherited error.
 */
using UnityEngine;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.shop
{
    public class getProductList : ApiRequestBase
    {
        private DelegateGetProductList del_success;

        protected string requestPath = "shop/get_product_list";

        public delegate void DelegateGetProductList(getProductListResponse res, ErrorClass error);

        public getProductList(
		   		getProductListRequest req,
				DelegateGetProductList func,
				DelegateFailure failure,
				DelegateTimeOut time_out)
			:base(failure, time_out)
        {
            param = GetJobParam; param.addPostParam("session_id", req.session_id);
            param.addPostParam("manage_shop_id", req.manage_shop_id);
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

			del_success = func;
		}

		/// <summary>
		/// Path exposes requestPath, so the endpoint is chosen by that field's value.
		/// </summary>
		public override string Path { get { return requestPath; } }
        public override void Success(WWW www_)
		{
			base.Success(www_);
			getProductListResponse response = ParseResponse<getProductListResponse> (json);
			response.update();
			del_success.Invoke (response, error);
		}

		public override ApiStructBase GetResponse() {
			return ParseResponse<getProductListResponse> (json);
		}
    }
   }
