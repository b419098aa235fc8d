/*
 * Looks up a user by friend code through follow/find_user. findUserAPI.Request wraps the session
 * id and target friend code in a findUserRequest. The findUser constructor posts both fields and
 * takes the encryption key and IV from the current user parameters. The inherited Request sends
 * the job. On success the JSON reply is parsed into a findUserResponse and update is called.
 * findUserAPI.Success then receives the response with the job's error.
 */
using WebClient;
using WebClient.Struct;

namespace WebClient.API.follow
{
    /// <summary>
    /// リクエスト
    /// </summary>
    public class findUserRequest
    {
        public string session_id;
        /// <summary>
        /// Same two fields as addUserRequest and releaseUserRequest; the jobs differ in their path
        /// and response type.
        /// </summary>
        public string target_friend_code;

        public findUserRequest(string session_id, string target_friend_code)
        {
            this.session_id = session_id;
            this.target_friend_code = target_friend_code;
        }
    }

    public class findUser : ApiRequestBase
    {
        protected string requestPath = "follow/find_user";

        private DelegateFindUser del_success;

        public delegate void DelegateFindUser(findUserResponse res, ErrorClass error);

        public findUser(findUserRequest req, DelegateFindUser func, DelegateFailure failure, DelegateTimeOut time_out)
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

            findUserResponse res = this.ParseResponse<findUserResponse>(this.json);
            res.update();
            this.del_success(res, this.error);
        }

        //! レスポンスを返す
        public override ApiStructBase GetResponse()
        {
            // Reparses this.json without the update call that Success makes.
            return this.ParseResponse<findUserResponse>(this.json);
        }
    }

    public class findUserAPI : AppAPIRequest<findUserResponse>
    {
        public findUserAPI()
            : base()
        {
        }

        public void Request(
          string session_id,
          string target_friend_code
        )
        {
            this.Request<findUser>(new findUser(
                new findUserRequest(
                    session_id,
                    target_friend_code),
                new findUser.DelegateFindUser(Success),
                new DelegateFailure(Failure),
                new DelegateTimeOut(TimeOut)));
        }
    }
}
