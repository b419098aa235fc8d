/*
 * Entry point for shop/payment_log_set. It wraps session_id and product_id in
 * paymentLogSetRequest, starts a paymentLogSet job, and forwards the job's three outcomes to the
 * inherited handlers.
 */
using UnityEngine;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.shop
{
    public class paymentLogSetAPI : AppAPIRequest<paymentLogSetResponse>
    {
        public void Request(string session_id,string product_id)
        {
            Request<paymentLogSet>(new paymentLogSet(new paymentLogSetRequest(session_id,product_id),
			(paymentLogSetResponse res, ErrorClass error) => {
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
