/*
 * Sends a roulette result request for a uuid through the inherited AppAPIRequest pipeline,
 * relaying success, failure and timeout to the inherited handlers.
 */
using UnityEngine;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.roulette {
	public class get_resultAPI : AppAPIRequest<get_resultResponse> {
		public void Request(string uuid) {
			Request<get_result> (new get_result (new get_resultRequest (uuid),
			(get_resultResponse res, ErrorClass error) => {
				Success (res, error);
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
