/*
 * Reply of shop/payment_app_store, carrying only an integer result.
 */
using WebClient.Struct;

namespace WebClient.API.shop {
	public class paymentAppStoreResponse : ApiStructBase {
		public int result;
	}
}
