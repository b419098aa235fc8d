/*
 * Wraps the gatsha/pull call: Request passes session ID, lottery ID, price ID and pull count into
 * a new pull request object and routes its reply to this wrapper's inherited handlers.
 */
using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace WebClient.API.gatsha
{
    /// <summary>
    /// 該当ガチャの抽選結果(仮の抽選結果)
    /// </summary>
    public class pullAPI : AppAPIRequest<pullResponse>
    {

		public pullAPI()
        {

        }

        /// <summary>
        /// リクエスト処理
        /// </summary>
        /// <param name="session_id">Seeesion_id.</param>
        /// <param name="lottery_id">ガチャID</param>
        /// <param name="price_id">プライスID</param>
        /// <param name="pull_count">引き回数</param>
        public void Request(string session_id, int lottery_id, int price_id, int pull_count)
        {
            // All four values pass through without checks.
            this.Request<pull>(new pull(new pullRequest(session_id, lottery_id, price_id, pull_count),
                                         Success, Failure, TimeOut));
        }
    }



}
