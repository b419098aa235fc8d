/*
 * Wraps the gatsha/reset_box call: Request builds a new resetBox request from a session ID and
 * lottery ID, with this wrapper's inherited success, failure and timeout handlers as its
 * callbacks.
 */
using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace WebClient.API.gatsha
{
    /// <summary>
    /// ガチャの初期化(ここ水が見えをクリアしてpull直後に作られたbox_idをセット)
    /// </summary>
    public class resetBoxAPI : AppAPIRequest<resetBoxResponse>
    {

		/// <summary>
		/// Keeps no state.
		/// </summary>
		public resetBoxAPI()
        {

        }

        /// <summary>
        /// リクエスト処理
        /// </summary>
        /// <param name="session_id">Seeesion_id.</param>
        /// <param name="lottery_id">ガチャID</param>
        public void Request(string session_id, int lottery_id)
        {
            this.Request<resetBox>(new resetBox(new resetBoxRequest(session_id, lottery_id),
                                         Success, Failure, TimeOut));
        }
    }



}
