/*
 * Calls dungeon/return_dungeon for the session. returnDungeonAPI.Request wraps the session id. The
 * returnDungeon constructor posts it with the user's encryption key and IV, and the inherited
 * Request sends the job. A successful reply is parsed into a returnDungeonResponse carrying a
 * floor, remaining HP, selected party number, cleared floor, kizuna gauge values and an item list.
 * update runs on it, and the stored callback receives it with the job's error.
 */
using WebClient;
using WebClient.Struct;
using System.Collections.Generic;

namespace WebClient.API.dungeon
{
    /// <summary>
    /// リクエスト
    /// </summary>
    public class returnDungeonRequest
    {
        public string session_id;

        public returnDungeonRequest(string session_id)
        {
            this.session_id = session_id;
        }
    }

    /// <summary>
    /// レスポンス
    /// </summary>
    public class returnDungeonResponse : ApiStructBase
    {
		public FloorData resume_floor;
		/// <summary>
		/// remain_hp and cleared_floor arrive as strings, not numbers.
		/// </summary>
		public string remain_hp;
		public int select_party_num;
		public string cleared_floor;
		/// <summary>
		/// The gauge comes back as a list of ints, whereas startDungeonRequest and dungeonResultAPI
		/// send it as a single string.
		/// </summary>
		public List< int > kizuna_gauge;
		public List< ItemInfo > item_list;
    }

    public class returnDungeon : ApiRequestBase
    {
        protected string requestPath = "dungeon/return_dungeon";

        private DelegateReturnDungeon del_success;

        public delegate void DelegateReturnDungeon(returnDungeonResponse res, ErrorClass error);

        public returnDungeon(returnDungeonRequest req, DelegateReturnDungeon func, DelegateFailure failure, DelegateTimeOut time_out)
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

            returnDungeonResponse res = this.ParseResponse<returnDungeonResponse>(this.json);
            res.update();
            this.del_success(res, this.error);
        }

        //! レスポンスを返す
        public override ApiStructBase GetResponse()
        {
            // Parses this.json again and leaves out the update call made in Success.
            return this.ParseResponse<returnDungeonResponse>(this.json);
        }
    }

    public class returnDungeonAPI : AppAPIRequest<returnDungeonResponse>
    {
        public returnDungeonAPI()
            : base()
        {
        }

        public void Request(
          string session_id
        )
        {
            this.Request<returnDungeon>(new returnDungeon(
                new returnDungeonRequest(
                    session_id),
                new returnDungeon.DelegateReturnDungeon(Success),
                new DelegateFailure(Failure),
                new DelegateTimeOut(TimeOut)));
        }
    }
}
