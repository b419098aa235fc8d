/*
 * Wraps the gift/open call: Request builds a new open request from a session ID and gift ID and
 * sends it through the inherited Request<T> with this wrapper's handlers.
 */
using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace WebClient.API.gift
{
    /// <summary>
    /// プレゼントオープン
    /// </summary>
    public class openAPI : AppAPIRequest<openResponse>
    {

		public openAPI()
        {

        }

        /// <summary>
        /// リクエスト処理
        /// </summary>
        /// <param name="session_id">Seeesion_id.</param>
        /// <param name="gift_id">プレゼントシリアルID</param>
        public void Request(string session_id, int gift_id)
        {
            this.Request<open>(new open(new openRequest(session_id, gift_id),
                                         Success, Failure, TimeOut));
        }
    }



}
