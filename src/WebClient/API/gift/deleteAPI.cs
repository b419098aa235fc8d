/*
 * Wraps the gift/delete call: Request builds a new delete request from a session ID and gift ID
 * and hands it to the inherited Request<T> with this wrapper's handlers.
 */
using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace WebClient.API.gift
{
    /// <summary>
    /// プレゼント削除
    /// </summary>
    public class deleteAPI : AppAPIRequest<deleteResponse>
    {

		public deleteAPI()
        {

        }

        /// <summary>
        /// リクエスト処理
        /// </summary>
        /// <param name="session_id">Seeesion_id.</param>
        /// <param name="gift_id">プレゼントシリアリアルID</param>
        public void Request(string session_id, int gift_id)
        {
            // The gift ID is passed through unchecked.
            this.Request<delete>(new delete(new deleteRequest(session_id, gift_id),
                                         Success, Failure, TimeOut));
        }
    }



}
