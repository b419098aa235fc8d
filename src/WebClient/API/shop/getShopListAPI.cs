/*
 * Wraps session_id and platform_type in getShopListRequest, starts a getShopList job through the
 * inherited Request, and relays success, failure and timeout to the inherited handlers.
 */
using UnityEngine;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.shop
{
    public class getShopListAPI : AppAPIRequest<getShopListResponse>
    {
        public void Request(string session_id,int platform_type)
        {
            Request<getShopList>(new getShopList(new getShopListRequest(session_id,platform_type),
			(getShopListResponse res, ErrorClass error) => {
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
