/*
 * Wraps the gift/open_gacha_mail call: Request builds a fresh openGachaMail request from a session
 * ID and gift ID, with this wrapper's inherited success, failure and timeout handlers as
 * callbacks.
 */
using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace WebClient.API.gift
{
    /// <summary>
    /// ガチャメールを開ける
    /// </summary>
    public class openGachaMailAPI : AppAPIRequest<openGachaMailResponse>
    {

		public openGachaMailAPI()
        {

        }

        /// <summary>
        /// リクエスト処理
        /// </summary>
        /// <param name="session_id">Seeesion_id.</param>
        /// <param name="gift_id">プレゼントシリアルID</param>
        public void Request(string session_id, int gift_id)
        {
            this.Request<openGachaMail>(new openGachaMail(new openGachaMailRequest(session_id, gift_id),
                                         Success, Failure, TimeOut));
        }
    }



}
