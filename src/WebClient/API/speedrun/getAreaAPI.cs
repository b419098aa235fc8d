/*
 * Wraps session_id in getAreaRequest, starts a getArea job, and routes success, failure and
 * timeout to the inherited handlers.
 */
using UnityEngine;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.speedrun
{
    public class getAreaAPI : AppAPIRequest<getAreaResponse>
    {
        public void Request(string session_id)
        {
            Request<getArea>(new getArea(new getAreaRequest(session_id),
			(getAreaResponse res, ErrorClass error) => {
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
