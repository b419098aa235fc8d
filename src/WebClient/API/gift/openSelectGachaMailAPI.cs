/*
 * Wraps the gift/open_select_gacha_mail call: Request takes a session ID, gift ID and chosen
 * character ID, builds a new openSelectGachaMail request and hands it to the inherited Request<T>
 * with this wrapper's handlers.
 */
using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace WebClient.API.gift
{
    /// <summary>
    /// ガチャメールを開けるとき
    /// </summary>
    public class openSelectGachaMailAPI : AppAPIRequest<openSelectGachaMailResponse>
    {

		public openSelectGachaMailAPI()
        {

        }

        /// <summary>
        /// リクエスト処理
        /// </summary>
        /// <param name="session_id">Seeesion_id.</param>
        /// <param name="gift_id">ギフトID</param>
        /// <param name="character_id">選んだキャラID</param>
        public void Request(string session_id, int gift_id, int character_id)
        {
            // Arguments pass through unchanged.
            this.Request<openSelectGachaMail>(new openSelectGachaMail(new openSelectGachaMailRequest(session_id, gift_id, character_id),
                                         Success, Failure, TimeOut));
        }
    }



}
