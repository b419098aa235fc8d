/*
 * Wraps key and id in apiTestRequest, starts an apiTest job, and forwards success, failure and
 * timeout to the inherited handlers.
 */
using UnityEngine;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.test
{
	public class apiTestAPI : AppAPIRequest<apiTestResponse>
    {
        public void Request(string key,int id)
        {
            Request<apiTest>(new apiTest(new apiTestRequest(key,id),
			(apiTestResponse res, ErrorClass error) => {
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
