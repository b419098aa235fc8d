/*
 * Submits App Store purchase data. It packs session_id, product_id, receipt, transaction_id and
 * is_sandbox into paymentAppStoreRequest, builds the paymentAppStore job, and routes success,
 * failure and timeout to the inherited handlers.
 */
using UnityEngine;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.shop
{
    public class paymentAppStoreAPI : AppAPIRequest<paymentAppStoreResponse>
    {
        public void Request(string session_id,string product_id,string receipt,string transaction_id,int is_sandbox)
        {
            Request<paymentAppStore>(new paymentAppStore(new paymentAppStoreRequest(session_id,product_id,receipt,transaction_id,is_sandbox),
			(paymentAppStoreResponse res, ErrorClass error) => {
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
