/*
 * Wraps the gift/get_all call: Request takes a session ID, builds a new getAll request and sends
 * it through the inherited Request<T> with this wrapper's handlers.
 */
using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace WebClient.API.gift
{
    /// <summary>
    /// 全プレゼント取得
    /// </summary>
    public class getAllAPI : AppAPIRequest<getAllResponse>
    {

		public getAllAPI()
        {

        }

        /// <summary>
        /// リクエスト処理
        /// </summary>
        /// <param name="session_id">Seeesion_id.</param>
        public void Request(string session_id)
        {
            this.Request<getAll>(new getAll(new getAllRequest(session_id),
                                         Success, Failure, TimeOut));
        }
    }



}
