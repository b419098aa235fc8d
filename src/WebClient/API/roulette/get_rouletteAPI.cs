/*
 * Entry point for the roulette fetch. It wraps a uuid in get_rouletteRequest, builds a
 * get_roulette job, and relays that job's success, failure and timeout callbacks to the inherited
 * Success, Failure and TimeOut handlers.
 */
using UnityEngine;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.roulette
{
    public class get_rouletteAPI : AppAPIRequest<get_rouletteResponse>
    {
        public void Request(string uuid)
        {
            Request<get_roulette>(new get_roulette(new get_rouletteRequest(uuid),
			(get_rouletteResponse res, ErrorClass error) => {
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
