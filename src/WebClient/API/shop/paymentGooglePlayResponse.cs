/*
 * Reply of shop/payment_google_play, carrying only an integer result.
 */
using WebClient.Struct;

namespace WebClient.API.shop {
	public class paymentGooglePlayResponse : ApiStructBase {
		public int result;
	}
}
