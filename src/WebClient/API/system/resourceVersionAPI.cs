/*
 * Wraps app_version in resourceVersionRequest, starts a resourceVersion job, and routes success,
 * failure and timeout to the inherited handlers.
 */
using UnityEngine;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.system
{
    public class resourceVersionAPI : AppAPIRequest<resourceVersionResponse>
    {
        public void Request(string app_version)
        {
            Request<resourceVersion>(new resourceVersion(new resourceVersionRequest(app_version),
			(resourceVersionResponse res, ErrorClass error) => {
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
