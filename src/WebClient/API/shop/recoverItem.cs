/*
 * Request job for shop/recover_item. The constructor posts session_id and the integer
 * sale_item_id, sets the encryption key and IV from GameSystem's user parameters, and stores the
 * callback. Success parses the reply into recoverItemResponse, runs update on it, and passes it
 * with the inherited error to that callback.
 */
using UnityEngine;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.shop
{
    public class recoverItem : ApiRequestBase
    {
        private DelegateRecoverItem del_success;

        protected string requestPath = "shop/recover_item";

        public delegate void DelegateRecoverItem(recoverItemResponse res, ErrorClass error);

        public recoverItem(
		   		recoverItemRequest req,
				DelegateRecoverItem func,
				DelegateFailure failure,
				DelegateTimeOut time_out)
			:base(failure, time_out)
        {
            param = GetJobParam; param.addPostParam("session_id", req.session_id);
            param.addPostParam("sale_item_id", req.sale_item_id);
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

			del_success = func;
		}

		public override string Path { get { return requestPath; } }
        public override void Success(WWW www_)
		{
			base.Success(www_);
			recoverItemResponse response = ParseResponse<recoverItemResponse> (json);
			response.update();
			del_success.Invoke (response, error);
		}

		/// <summary>
		/// Reparses json into a new recoverItemResponse on each call, without calling update.
		/// </summary>
		public override ApiStructBase GetResponse() {
			return ParseResponse<recoverItemResponse> (json);
		}
    }
   }
