/*
 * Exposes the lineup call as a single Request(session_id, gatsha_lottery_id) method that builds
 * the request object and routes its outcome to this wrapper's inherited handlers.
 */
using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace WebClient.API.gatsha
{
    /// <summary>
    /// 並び順リスト取得
    /// </summary>
    public class lineupAPI : AppAPIRequest<lineupResponse>
    {

		/// <summary>
		/// Holds no state; all setup happens per call in Request.
		/// </summary>
		public lineupAPI()
        {

        }

        /// <summary>
        /// リクエスト処理
        /// </summary>
        /// <param name="session_id">Seeesion_id.</param>
        /// <param name="gatsha_lottery_id">ガチャID</param>
        public void Request(string session_id, int gatsha_lottery_id)
        {
            this.Request<lineup>(new lineup(new lineupRequest(session_id, gatsha_lottery_id),
                                         Success, Failure, TimeOut));
        }
    }



}
