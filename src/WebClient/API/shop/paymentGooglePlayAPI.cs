/*
 * Submits Google Play purchase data. It wraps session_id, developer_payload and receipt in
 * paymentGooglePlayRequest, starts a paymentGooglePlay job, and sends success, failure and timeout
 * to the inherited handlers.
 */
using UnityEngine;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.shop
{
    public class paymentGooglePlayAPI : AppAPIRequest<paymentGooglePlayResponse>
    {
        public void Request(string session_id,string developer_payload,string receipt)
        {
            Request<paymentGooglePlay>(new paymentGooglePlay(new paymentGooglePlayRequest(session_id,developer_payload,receipt),
			(paymentGooglePlayResponse res, ErrorClass error) => {
				Success(res, error);
			},
			job => {
				Failure(job);
			},
			job => {
				TimeOut(job);
			}
			));
        }
    }
}
