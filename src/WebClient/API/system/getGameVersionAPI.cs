/*
 * Wraps app_version in getGameVersionRequest, starts a getGameVersion job, and forwards success,
 * failure and timeout to the inherited handlers.
 */
using UnityEngine;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.system
{
    public class getGameVersionAPI : AppAPIRequest<getGameVersionResponse>
    {
        public void Request(string app_version)
        {
            Request<getGameVersion>(new getGameVersion(new getGameVersionRequest(app_version),
			(getGameVersionResponse res, ErrorClass error) => {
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
