/*
 * Product list fetch entry. It wraps session_id and manage_shop_id in getProductListRequest,
 * builds the getProductList job, and forwards success, failure and timeout to the inherited
 * handlers.
 */
using UnityEngine;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.shop
{
    public class getProductListAPI : AppAPIRequest<getProductListResponse>
    {
        public void Request(string session_id,int manage_shop_id)
        {
            Request<getProductList>(new getProductList(new getProductListRequest(session_id,manage_shop_id),
			(getProductListResponse res, ErrorClass error) => {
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
