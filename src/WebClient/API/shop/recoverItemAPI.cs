/*
 * Wraps session_id and sale_item_id in recoverItemRequest, builds a recoverItem job for the
 * inherited Request, and relays success, failure and timeout to the inherited handlers.
 */
using UnityEngine;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.shop
{
    public class recoverItemAPI : AppAPIRequest<recoverItemResponse>
    {
        public void Request(string session_id,int sale_item_id)
        {
            Request<recoverItem>(new recoverItem(new recoverItemRequest(session_id,sale_item_id),
			(recoverItemResponse res, ErrorClass error) => {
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
