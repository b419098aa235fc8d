/*
 * Wraps the home/get_info call: Request builds a fresh getInfo request from a session ID and
 * routes its reply to this wrapper's inherited success, failure and timeout handlers.
 */
using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace WebClient.API.home
{
    /// <summary>
    /// WebViewを開いた時に取得
    /// </summary>
    public class getInfoAPI : AppAPIRequest<getInfoResponse>
    {

		public getInfoAPI()
        {

        }

        /// <summary>
        /// リクエスト処理
        /// </summary>
        /// <param name="session_id">Seeesion_id.</param>
        public void Request(string session_id)
        {
            this.Request<getInfo>(new getInfo(new getInfoRequest(session_id),
                                         Success, Failure, TimeOut));
        }
    }



}
