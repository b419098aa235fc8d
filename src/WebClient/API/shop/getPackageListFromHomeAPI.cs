/*
 * Builds a getPackageListFromHomeRequest from session_id and platform_type, wraps it in a
 * getPackageListFromHome job, and hands that job to the inherited Request, routing success,
 * failure and timeout to the inherited handlers.
 */
using UnityEngine;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.shop
{
    public class getPackageListFromHomeAPI : AppAPIRequest<getPackageListFromHomeResponse>
    {
        public void Request(string session_id,int platform_type)
        {
            Request<getPackageListFromHome>(new getPackageListFromHome(new getPackageListFromHomeRequest(session_id,platform_type),
			(getPackageListFromHomeResponse res, ErrorClass error) => {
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
