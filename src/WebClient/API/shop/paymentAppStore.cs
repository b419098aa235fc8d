/*
 * Request job for shop/payment_app_store. The constructor posts session_id, product_id, receipt,
 * transaction_id and the integer is_sandbox flag, then sets the encryption key and IV from the
 * user parameters held by GameSystem. Success parses the reply into paymentAppStoreResponse, calls
 * update, and invokes the stored callback with it and the inherited error.
 */
using UnityEngine;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.shop
{
    public class paymentAppStore : ApiRequestBase
    {
        private DelegatePaymentAppStore del_success;

        protected string requestPath = "shop/payment_app_store";

        public delegate void DelegatePaymentAppStore(paymentAppStoreResponse res, ErrorClass error);

        public paymentAppStore(
		   		paymentAppStoreRequest req,
				DelegatePaymentAppStore func,
				DelegateFailure failure,
				DelegateTimeOut time_out)
			:base(failure, time_out)
        {
            // All five request fields are posted as given; receipt and transaction_id are not
            // checked here.
            param = GetJobParam; param.addPostParam("session_id", req.session_id);
            param.addPostParam("product_id", req.product_id);
            param.addPostParam("receipt", req.receipt);
            param.addPostParam("transaction_id", req.transaction_id);
            param.addPostParam("is_sandbox", req.is_sandbox);
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

			del_success = func;
		}

		public override string Path { get { return requestPath; } }
        public override void Success(WWW www_)
		{
			base.Success(www_);
			paymentAppStoreResponse response = ParseResponse<paymentAppStoreResponse> (json);
			response.update();
			del_success.Invoke (response, error);
		}

		public override ApiStructBase GetResponse() {
			return ParseResponse<paymentAppStoreResponse> (json);
		}
    }
   }
