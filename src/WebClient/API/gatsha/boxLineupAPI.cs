using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace WebClient.API.gatsha
{
    /// <summary>
    /// 並び順テスト 専用API 
    /// </summary>
    public class boxLineupAPI : AppAPIRequest<boxLineupResponse>
    {

		/// <summary>
		/// The constructor is empty; all request state is built per call in Request.
		/// </summary>
		public boxLineupAPI()
        {

        }

        /// <summary>
        /// リクエスト処理
        /// </summary>
        /// <param name="session_id">Seeesion_id.</param>
        /// <param name="gatsha_lottery_id">ガチャIDDuel(3) DEF(0) TANK(1) SUP(2)の指定</param>
        public void Request(string session_id, int gatsha_lottery_id)
        {
            // Success, Failure and TimeOut are the inherited handlers, so the result reaches the
            // caller through this wrapper's callbacks. A new request object is built for each
            // call.
            this.Request<boxLineup>(new boxLineup(new boxLineupRequest(session_id, gatsha_lottery_id),
                                         Success, Failure, TimeOut));
        }
    }



}
