/*
 * Wraps session_id and platform in getInfomationListRequest, builds a getInfomationList job, and
 * forwards its success, failure and timeout callbacks to the inherited handlers.
 */
using UnityEngine;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.system
{
    public class getInfomationListAPI : AppAPIRequest<getInfomationListResponse>
    {
        public void Request(string session_id,int platform)
        {
            Request<getInfomationList>(new getInfomationList(new getInfomationListRequest(session_id,platform),
			(getInfomationListResponse res, ErrorClass error) => {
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
