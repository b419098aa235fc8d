/*
 * Wraps the gatsha getList request: each Request call builds a fresh request object whose replies
 * go to this wrapper's inherited handlers.
 */
using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace WebClient.API.gatsha
{
    /// <summary>
    /// ガチャBOXのリスト取得
    /// </summary>
    public class getListAPI : AppAPIRequest<getListResponse>
    {

		public getListAPI()
        {

        }

        /// <summary>
        /// リクエスト処理
        /// </summary>
        /// <param name="session_id">Seeesion_id.</param>
        public void Request(string session_id)
        {
            // Success here is the inherited AppAPIRequest handler, not getList.Success.
            this.Request<getList>(new getList(new getListRequest(session_id),
                                         Success, Failure, TimeOut));
        }

    }



}
