/*
 * Wraps session_id, platform and information_id in getInfomationRequest, starts a getInfomation
 * job, and relays success, failure and timeout to the inherited handlers.
 */
using UnityEngine;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.system
{
    public class getInfomationAPI : AppAPIRequest<getInfomationResponse>
    {
        public void Request(string session_id,int platform,int information_id)
        {
            Request<getInfomation>(new getInfomation(new getInfomationRequest(session_id,platform,information_id),
			(getInfomationResponse res, ErrorClass error) => {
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
