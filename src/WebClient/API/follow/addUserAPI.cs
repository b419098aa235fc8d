/*
 * Sends a friend code to follow/add_user. addUserAPI.Request wraps the session id and target
 * friend code in an addUserRequest. The addUser constructor posts both, reads the encryption key
 * and IV from the current user parameters, and keeps the success callback. The inherited Request
 * sends the job. A successful reply is parsed into an addUserResponse carrying one int result.
 * update runs, and addUserAPI.Success gets the response with the job's error.
 */
using WebClient;
using WebClient.Struct;

namespace WebClient.API.follow
{
    /// <summary>
    /// リクエスト
    /// </summary>
    public class addUserRequest
    {
        public string session_id;
        /// <summary>
        /// The friend code is a string posted as given, with no check here for empty input.
        /// </summary>
        public string target_friend_code;

        public addUserRequest(string session_id, string target_friend_code)
        {
            this.session_id = session_id;
            this.target_friend_code = target_friend_code;
        }
    }

    /// <summary>
    /// レスポンス
    /// </summary>
    public class addUserResponse : ApiStructBase
    {
        public int result;
    }

    public class addUser : ApiRequestBase
    {
        protected string requestPath = "follow/add_user";

        private DelegateAddUser del_success;

        public delegate void DelegateAddUser(addUserResponse res, ErrorClass error);

        public addUser(addUserRequest req, DelegateAddUser func, DelegateFailure failure, DelegateTimeOut time_out)
            : base(failure, time_out)
        {
            param = GetJobParam;
            param.addPostParam("session_id", req.session_id);
            param.addPostParam("target_friend_code", req.target_friend_code);
            // The key and IV are read when the job is constructed, not when it is sent.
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

            addUserResponse res = this.ParseResponse<addUserResponse>(this.json);
            res.update();
            this.del_success(res, this.error);
        }

        //! レスポンスを返す
        public override ApiStructBase GetResponse()
        {
            // Parses this.json again on each call and does not run update.
            return this.ParseResponse<addUserResponse>(this.json);
        }
    }

    public class addUserAPI : AppAPIRequest<addUserResponse>
    {
        public addUserAPI()
            : base()
        {
        }

        public void Request(
          string session_id,
          string target_friend_code
        )
        {
            this.Request<addUser>(new addUser(
                new addUserRequest(
                    session_id,
                    target_friend_code),
                new addUser.DelegateAddUser(Success),
                new DelegateFailure(Failure),
                new DelegateTimeOut(TimeOut)));
        }
    }
}
