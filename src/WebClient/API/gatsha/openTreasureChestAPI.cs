/*
 * Wraps the gatsha/open_treasure_chest call: Request takes a session ID, a chest number as a
 * string and a lottery ID, builds a fresh openTreasureChest object and hands it to the inherited
 * Request<T>.
 */
using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace WebClient.API.gatsha
{
    /// <summary>
    /// 宝箱を開ける（１回ごと）
    /// </summary>
    public class openTreasureChestAPI : AppAPIRequest<openTreasureChestResponse>
    {

		public openTreasureChestAPI()
        {

        }

        /// <summary>
        /// リクエスト処理
        /// </summary>
        /// <param name="session_id">Seeesion_id.</param>
        /// <param name="open_treasure">開ける宝箱の番号</param>
        /// <param name="lottery_id">ガチャID</param>
        public void Request(string session_id, string open_treasure, int lottery_id)
        {
            // Replies return to this wrapper's inherited handlers.
            this.Request<openTreasureChest>(new openTreasureChest(new openTreasureChestRequest(session_id, open_treasure, lottery_id),
                                         Success, Failure, TimeOut));
        }
    }



}
