/*
 * Wraps the gift/get_count call: Request forwards a session ID and a limit into a new getCount
 * request and routes the reply to this wrapper's inherited handlers.
 */
using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace WebClient.API.gift
{
    /// <summary>
    /// プレゼントとメールの件数取得
    /// </summary>
    public class getCountAPI : AppAPIRequest<getCountResponse>
    {

		public getCountAPI()
        {

        }

        /// <summary>
        /// リクエスト処理
        /// </summary>
        /// <param name="session_id">Seeesion_id.</param>
        /// <param name="limit">
        /// 0以下は有効ゲストのメールのカウントを返す。
        /// 1以上ギフトとメールがminiに格納されている量
        /// </param>
        public void Request(string session_id, int limit)
        {
            // limit is sent unchanged; zero and negative values are not filtered here.
            this.Request<getCount>(new getCount(new getCountRequest(session_id, limit),
                                         Success, Failure, TimeOut));
        }
    }



}
