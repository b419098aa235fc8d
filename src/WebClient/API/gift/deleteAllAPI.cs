/*
 * Wraps the gift/delete_all call: Request takes only a session ID, builds a fresh deleteAll
 * request and routes its outcome to this wrapper's inherited handlers.
 */
using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace WebClient.API.gift
{
    /// <summary>
    /// プレゼント全削除
    /// </summary>
    public class deleteAllAPI : AppAPIRequest<deleteAllResponse>
    {

		public deleteAllAPI()
        {

        }

        /// <summary>
        /// リクエスト処理
        /// </summary>
        /// <param name="session_id">Seeesion_id.</param>
        public void Request(string session_id)
        {
            // A fresh request is built per call.
            this.Request<deleteAll>(new deleteAll(new deleteAllRequest(session_id),
                                         Success, Failure, TimeOut));
        }
    }



}
