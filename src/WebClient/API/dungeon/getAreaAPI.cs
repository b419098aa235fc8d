/*
 * Fetches the dungeon area data for a session. getAreaAPI.Request wraps the session id in a
 * getAreaRequest and passes a getArea job to the inherited Request. The job's constructor puts
 * session_id into the POST parameters and reads the encryption key and IV from the current user
 * parameters. When the call succeeds, the JSON reply becomes a getAreaResponse holding the area
 * list, episode badge, still counts, still info and banner info. update runs on it, and the result
 * goes to getAreaAPI.Success along with the job's error.
 */
using WebClient;
using WebClient.Struct;
using System.Collections.Generic;

namespace WebClient.API.dungeon
{
    /// <summary>
    /// リクエスト
    /// </summary>
    public class getAreaRequest
    {
        public string session_id;

        public getAreaRequest(string session_id)
        {
            this.session_id = session_id;
        }
    }

    /// <summary>
    /// レスポンス
    /// </summary>
    public class getAreaResponse : ApiStructBase
    {
        public System.Collections.Generic.List<DungeonData> area_list;
		public int episode_badge;
        /// <summary>
        /// have_still_cnt and necessary_still_cnt arrive as separate ints; nothing in this code
        /// compares them.
        /// </summary>
        public int have_still_cnt;
        public int necessary_still_cnt;
        public List<SpeedrunTopStillData> user_still_info;
        public List<BannerInfo> banner_info;
    }

    public class getArea : ApiRequestBase
    {
        protected string requestPath = "dungeon/get_area";

        private DelegateGetArea del_success;

        public delegate void DelegateGetArea(getAreaResponse res, ErrorClass error);

        public getArea(getAreaRequest req, DelegateGetArea func, DelegateFailure failure, DelegateTimeOut time_out)
            : base(failure, time_out)
        {
            param = GetJobParam;
            param.addPostParam("session_id", req.session_id);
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
            base.Success(www_);

            getAreaResponse res = this.ParseResponse<getAreaResponse>(this.json);
            res.update();
            // The job's error field travels with the parsed response even on this success path.
            this.del_success(res, this.error);
        }

        //! レスポンスを返す
        public override ApiStructBase GetResponse()
        {
            // Parses this.json afresh and skips the update call that Success makes.
            return this.ParseResponse<getAreaResponse>(this.json);
        }
    }

    public class getAreaAPI : AppAPIRequest<getAreaResponse>
    {
        public getAreaAPI()
            : base()
        {
        }

        public void Request(
          string session_id
        )
        {
            this.Request<getArea>(new getArea(
                new getAreaRequest(
                    session_id),
                new getArea.DelegateGetArea(Success),
                new DelegateFailure(Failure),
                new DelegateTimeOut(TimeOut)));
        }
    }
}
