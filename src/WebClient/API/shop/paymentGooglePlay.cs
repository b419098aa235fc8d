/*
 * Request job for shop/payment_google_play. Construction posts session_id, developer_payload and
 * receipt, sets the encryption key and IV from GameSystem's user parameters, and stores the
 * success callback. Success parses the reply into paymentGooglePlayResponse, runs update on it,
 * and invokes that callback with the response and the inherited error.
 */
using UnityEngine;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.shop
{
    public class paymentGooglePlay : ApiRequestBase
    {
        private DelegatePaymentGooglePlay del_success;

        protected string requestPath = "shop/payment_google_play";

        public delegate void DelegatePaymentGooglePlay(paymentGooglePlayResponse res, ErrorClass error);

        public paymentGooglePlay(
		   		paymentGooglePlayRequest req,
				DelegatePaymentGooglePlay func,
				DelegateFailure failure,
				DelegateTimeOut time_out)
			:base(failure, time_out)
        {
            // Unlike the App Store request, no product or transaction id is posted; only the
            // payload and receipt travel with the session.
            param = GetJobParam; param.addPostParam("session_id", req.session_id);
            param.addPostParam("developer_payload", req.developer_payload);
            param.addPostParam("receipt", req.receipt);
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

			del_success = func;
		}

		public override string Path { get { return requestPath; } }
        public override void Success(WWW www_)
		{
			base.Success(www_);
			paymentGooglePlayResponse response = ParseResponse<paymentGooglePlayResponse> (json);
			response.update();
			del_success.Invoke (response, error);
		}

		public override ApiStructBase GetResponse() {
			return ParseResponse<paymentGooglePlayResponse> (json);
		}
    }
   }
