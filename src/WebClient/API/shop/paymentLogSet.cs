/*
 * Request job for shop/payment_log_set. The constructor posts session_id and product_id, applies
 * the encryption key and IV from GameSystem's user_param, and keeps the success callback. Success
 * parses the reply into paymentLogSetResponse, calls update on it, then invokes that callback with
 * the response and the inherited error.
 */
using UnityEngine;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.shop
{
    public class paymentLogSet : ApiRequestBase
    {
        private DelegatePaymentLogSet del_success;

        protected string requestPath = "shop/payment_log_set";

        public delegate void DelegatePaymentLogSet(paymentLogSetResponse res, ErrorClass error);

        public paymentLogSet(
		   		paymentLogSetRequest req,
				DelegatePaymentLogSet func,
				DelegateFailure failure,
				DelegateTimeOut time_out)
			:base(failure, time_out)
        {
            param = GetJobParam; param.addPostParam("session_id", req.session_id);
            param.addPostParam("product_id", req.product_id);
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

			del_success = func;
		}

		public override string Path { get { return requestPath; } }
        /// <summary>
        /// The callback is invoked after update, so it receives the response in its updated state.
        /// </summary>
        public override void Success(WWW www_)
		{
			base.Success(www_);
			paymentLogSetResponse response = ParseResponse<paymentLogSetResponse> (json);
			response.update();
			del_success.Invoke (response, error);
		}

		public override ApiStructBase GetResponse() {
			return ParseResponse<paymentLogSetResponse> (json);
		}
    }
   }
