/*
 * Builds and sends the dungeon retire call. dungeonRetireAPI.Request wraps the session id in a
 * dungeonRetireRequest and builds a dungeonRetire job. The job copies the id into the POST
 * parameters and takes its encryption key and IV from the current user parameters. The inherited
 * Request then sends the job. On success the reply JSON is parsed into a dungeonRetireResponse and
 * update is called on it. The stored callback then receives the response together with the job's
 * error field.
 */
using WebClient;
using WebClient.Struct;

namespace WebClient.API.dungeon
{
    /// <summary>
    /// リクエスト
    /// </summary>
    public class dungeonRetireRequest
    {
        public string session_id;

        public dungeonRetireRequest(string session_id)
        {
            this.session_id = session_id;
        }
    }

    /// <summary>
    /// レスポンス
    /// </summary>
    public class dungeonRetireResponse : ApiStructBase
    {
        public string banner;
    }

    public class dungeonRetire : ApiRequestBase
    {
        protected string requestPath = "dungeon/dungeon_retire";

        private DelegateDungeonRetire del_success;

        public delegate void DelegateDungeonRetire(dungeonRetireResponse res, ErrorClass error);

        public dungeonRetire(dungeonRetireRequest req, DelegateDungeonRetire func, DelegateFailure failure, DelegateTimeOut time_out)
            : base(failure, time_out)
        {
            param = GetJobParam;
            param.addPostParam("session_id", req.session_id);
            // The key and IV are read once, when the job is built, not when it is sent.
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

            // Parsing follows base.Success, so the base handler has already run before this.json
            // is read here.
            dungeonRetireResponse res = this.ParseResponse<dungeonRetireResponse>(this.json);
            res.update();
            this.del_success(res, this.error);
        }

        //! レスポンスを返す
        public override ApiStructBase GetResponse()
        {
            // Parses this.json again on every call and, unlike Success, does not call update on
            // the result.
            return this.ParseResponse<dungeonRetireResponse>(this.json);
        }
    }

    public class dungeonRetireAPI : AppAPIRequest<dungeonRetireResponse>
    {
        public dungeonRetireAPI()
            : base()
        {
        }

        public void Request(
          string session_id
        )
        {
            this.Request<dungeonRetire>(new dungeonRetire(
                new dungeonRetireRequest(
                    session_id),
                new dungeonRetire.DelegateDungeonRetire(Success),
                new DelegateFailure(Failure),
                new DelegateTimeOut(TimeOut)));
        }
    }
}
