/*
 * Requests enemy information for one dungeon area. getEnemyInfoAPI.Request wraps the session id
 * and area id in a getEnemyInfoRequest. The getEnemyInfo constructor copies both into POST
 * parameters, passing area_id as an int. It also reads the encryption key and IV from the current
 * user parameters before storing the success callback. On success the reply is parsed into a
 * getEnemyInfoResponse with a list of DungeonEnemyInfo and a still_remaining count. update is
 * called, and the callback gets the response with the job's error.
 */
using WebClient;
using WebClient.Struct;
using System.Collections.Generic;

namespace WebClient.API.dungeon
{
    /// <summary>
    /// リクエスト
    /// </summary>
    public class getEnemyInfoRequest
    {
        public string session_id;
        /// <summary>
        /// Sent unchanged; no check on zero or negative ids is made here.
        /// </summary>
        public int area_id;

        public getEnemyInfoRequest(string session_id, int area_id)
        {
            this.session_id = session_id;
            this.area_id = area_id;
        }
    }

    /// <summary>
    /// レスポンス
    /// </summary>
    public class getEnemyInfoResponse : ApiStructBase
    {
        /// <summary>
        /// Named area_list like the get_area reply, but its elements are DungeonEnemyInfo rather
        /// than DungeonData.
        /// </summary>
        public List<DungeonEnemyInfo> area_list;
        public int still_remaining;
    }

    public class getEnemyInfo : ApiRequestBase
    {
        protected string requestPath = "dungeon/get_enemy_info";

        private DelegateGetEnemyInfo del_success;

        public delegate void DelegateGetEnemyInfo(getEnemyInfoResponse res, ErrorClass error);

        public getEnemyInfo(getEnemyInfoRequest req, DelegateGetEnemyInfo func, DelegateFailure failure, DelegateTimeOut time_out)
            : base(failure, time_out)
        {
            param = GetJobParam;
            param.addPostParam("session_id", req.session_id);
            param.addPostParam("area_id", req.area_id);
            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
            del_success = func;
        }

        public override string Path
        {
            get { return requestPath; }
        }

        //! 成功時用のデリゲート
        public override void Success(UnityEngine.WWW www_)
        {
            // The base handler runs before this.json is parsed below.
            base.Success(www_);

            getEnemyInfoResponse res = this.ParseResponse<getEnemyInfoResponse>(this.json);
            res.update();
            this.del_success(res, this.error);
        }

        //! レスポンスを返す
        public override ApiStructBase GetResponse()
        {
            return this.ParseResponse<getEnemyInfoResponse>(this.json);
        }
    }

    public class getEnemyInfoAPI : AppAPIRequest<getEnemyInfoResponse>
    {
        public getEnemyInfoAPI()
            : base()
        {
        }

        public void Request(
          string session_id,
          int area_id
        )
        {
            this.Request<getEnemyInfo>(new getEnemyInfo(
                new getEnemyInfoRequest(
                    session_id,
                    area_id),
                new getEnemyInfo.DelegateGetEnemyInfo(Success),
                new DelegateFailure(Failure),
                new DelegateTimeOut(TimeOut)));
        }
    }
}
