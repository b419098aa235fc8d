/*
 * Wraps the gatsha/get_treasure_chest call: Request packs the session and lottery ID into a new
 * getTreasureChest object and hands it to the inherited Request<T> with this wrapper's handlers.
 */
using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace WebClient.API.gatsha
{
    /// <summary>
    /// 宝箱情報の全取得
    /// </summary>
    public class getTreasureChestAPI : AppAPIRequest<getTreasureChestResponse>
    {

		public getTreasureChestAPI()
        {

        }

        /// <summary>
        /// リクエスト処理
        /// </summary>
        /// <param name="session_id">Seeesion_id.</param>
        /// <param name="lottery_id">ガチャID</param>
        public void Request(string session_id, int lottery_id)
        {
            // A new request object is built per call, so nothing carries over between calls.
            this.Request<getTreasureChest>(new getTreasureChest(new getTreasureChestRequest(session_id, lottery_id),
                                         Success, Failure, TimeOut));
        }
    }



}
