/*
 * Reply of shop/payment_log_set, carrying only an integer result.
 */
using WebClient.Struct;

namespace WebClient.API.shop {
	public class paymentLogSetResponse : ApiStructBase {
		public int result;
	}
}
