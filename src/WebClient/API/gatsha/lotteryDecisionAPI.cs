/*
 * Wraps the gatsha/lottery_decision call so a caller supplies only a session ID, a schedule ID and
 * a draw count; the outcome comes back through this wrapper's inherited success, failure and
 * timeout handlers.
 */
using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace WebClient.API.gatsha
{
    /// <summary>
    /// ガチャの抽選結果返し
    /// </summary>
    public class lotteryDecisionAPI : AppAPIRequest<lotteryDecisionResponse>
    {

		public lotteryDecisionAPI()
        {

        }

        /// <summary>
        /// リクエスト処理
        /// </summary>
        /// <param name="session_id">Seeesion_id.</param>
        /// <param name="gatsha_schedule_id">ガチャBOXのリスト識別用</param>
        /// <param name="lot_count">引き回数</param>
        public void Request(string session_id, int gatsha_schedule_id, int lot_count)
        {
            // Arguments pass through unchecked.
            this.Request<lotteryDecision>(new lotteryDecision(new lotteryDecisionRequest(session_id, gatsha_schedule_id, lot_count),
                                         Success, Failure, TimeOut));
        }
    }



}
