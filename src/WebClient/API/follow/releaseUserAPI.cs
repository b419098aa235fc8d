/*
 * Posts a target friend code to follow/release_user. releaseUserAPI.Request wraps the session id
 * and friend code in a releaseUserRequest. The releaseUser constructor posts both, reads the
 * encryption key and IV from the current user parameters, and stores the callback. The inherited
 * Request sends the job. A successful reply is parsed into a releaseUserResponse with one int
 * result. update runs on it, and the callback receives it with the job's error.
 */
using WebClient;
using WebClient.Struct;

namespace WebClient.API.follow
{
    /// <summary>
    /// リクエスト
    /// </summary>
    public class releaseUserRequest
    {
        public string session_id;
        /// <summary>
        /// Posted as given, with no check here for an empty code.
        /// </summary>
        public string target_friend_code;

        public releaseUserRequest(string session_id, string target_friend_code)
        {
            this.session_id = session_id;
            this.target_friend_code = target_friend_code;
        }
    }

    /// <summary>
    /// レスポンス
    /// </summary>
    public class releaseUserResponse : ApiStructBase
    {
        /// <summary>
        /// The int result is handed on to the callback without being inspected here.
        /// </summary>
        public int result;
    }

    public class releaseUser : ApiRequestBase
    {
        protected string requestPath = "follow/release_user";

        private DelegateReleaseUser del_success;

        public delegate void DelegateReleaseUser(releaseUserResponse res, ErrorClass error);

        public releaseUser(releaseUserRequest req, DelegateReleaseUser func, DelegateFailure failure, DelegateTimeOut time_out)
            : base(failure, time_out)
        {
            param = GetJobParam;
            param.addPostParam("session_id", req.session_id);
            param.addPostParam("target_friend_code", req.target_friend_code);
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

            releaseUserResponse res = this.ParseResponse<releaseUserResponse>(this.json);
            res.update();
            this.del_success(res, this.error);
        }

        //! レスポンスを返す
        public override ApiStructBase GetResponse()
        {
            // Parses this.json anew per call without calling update.
            return this.ParseResponse<releaseUserResponse>(this.json);
        }
    }

    public class releaseUserAPI : AppAPIRequest<releaseUserResponse>
    {
        public releaseUserAPI()
            : base()
        {
        }

        public void Request(
          string session_id,
          string target_friend_code
        )
        {
            this.Request<releaseUser>(new releaseUser(
                new releaseUserRequest(
                    session_id,
                    target_friend_code),
                new releaseUser.DelegateReleaseUser(Success),
                new DelegateFailure(Failure),
                new DelegateTimeOut(TimeOut)));
        }
    }
}
