/*
 * Wraps the gift/get_list call: Request builds a fresh gift getList request from a session ID and
 * routes its reply to this wrapper's inherited handlers.
 */
using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace WebClient.API.gift
{
    /// <summary>
    /// プレゼント一覧取得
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
            this.Request<getList>(new getList(new getListRequest(session_id),
                                         Success, Failure, TimeOut));
        }
    }



}
