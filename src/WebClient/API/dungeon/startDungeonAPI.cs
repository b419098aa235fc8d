/*
 * Sends the dungeon start call. startDungeonAPI.Request gathers the session id, mission id,
 * remaining HP and kizuna gauge into a startDungeonRequest. The startDungeon constructor posts all
 * four in that order, takes the encryption key and IV from the current user parameters, and stores
 * the callback. The inherited Request sends the job. On success the reply is parsed into a
 * startDungeonResponse holding one FloorData. update is called, and startDungeonAPI.Success gets
 * the response with the job's error.
 */
using WebClient;
using WebClient.Struct;

namespace WebClient.API.dungeon
{
    /// <summary>
    /// リクエスト
    /// </summary>
    public class startDungeonRequest
    {
        public string session_id;
        public int mission_id;
        /// <summary>
        /// remain_hp and kizuna_gauge are strings posted exactly as given, so the caller supplies
        /// them already formatted.
        /// </summary>
        public string remain_hp;
        public string kizuna_gauge;

        public startDungeonRequest(string session_id, int mission_id, string remain_hp, string kizuna_gauge)
        {
            this.session_id = session_id;
            this.mission_id = mission_id;
            this.remain_hp = remain_hp;
            this.kizuna_gauge = kizuna_gauge;
        }
    }

    /// <summary>
    /// レスポンス
    /// </summary>
    public class startDungeonResponse : ApiStructBase
    {
        public FloorData floor_data;
    }

    public class startDungeon : ApiRequestBase
    {
        protected string requestPath = "dungeon/start_dungeon";

        private DelegateStartDungeon del_success;

        public delegate void DelegateStartDungeon(startDungeonResponse res, ErrorClass error);

        public startDungeon(startDungeonRequest req, DelegateStartDungeon func, DelegateFailure failure, DelegateTimeOut time_out)
            : base(failure, time_out)
        {
            param = GetJobParam;
            param.addPostParam("session_id", req.session_id);
            // mission_id goes out as an int, while the next two values go out as strings.
            param.addPostParam("mission_id", req.mission_id);
            param.addPostParam("remain_hp", req.remain_hp);
            param.addPostParam("kizuna_gauge", req.kizuna_gauge);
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
            // The base handler runs before this.json is read by the parse below.
            base.Success(www_);

            startDungeonResponse res = this.ParseResponse<startDungeonResponse>(this.json);
            res.update();
            this.del_success(res, this.error);
        }

        //! レスポンスを返す
        public override ApiStructBase GetResponse()
        {
            // Returns a freshly parsed response without calling update on it.
            return this.ParseResponse<startDungeonResponse>(this.json);
        }
    }

    public class startDungeonAPI : AppAPIRequest<startDungeonResponse>
    {
        public startDungeonAPI()
            : base()
        {
        }

		/// <summary>
		/// ダンジョン選択状態から進行状態に変更する
		/// </summary>
		public void Request( string session_id, int mission_id, string remain_hp, string kizuna_gauge )
		{
            this.Request<startDungeon>(new startDungeon(
                new startDungeonRequest(
                    session_id,
                    mission_id,
                    remain_hp,
                    kizuna_gauge),
                new startDungeon.DelegateStartDungeon(Success),
                new DelegateFailure(Failure),
                new DelegateTimeOut(TimeOut)));
        }
    }
}
