/*
 * Fetches a friend's costume, weapon and character data through follow/get_friend_main.
 * getFriendMainAPI.Request wraps the session id and friend id in a getFriendMainRequest. The
 * getFriendMain constructor posts both and reads the encryption key and IV from the current user
 * parameters, and the inherited Request sends the job. On success the reply is parsed into a
 * getFriendMainResponse with two EquipData values and a CharacterData. update is called on it, and
 * the stored callback receives it with the job's error.
 */
using WebClient;
using WebClient.Struct;

namespace WebClient.API.follow
{
    /// <summary>
    /// リクエスト
    /// </summary>
    public class getFriendMainRequest
    {
        public string session_id;
        /// <summary>
        /// A string id posted as friend_id, unlike the target_friend_code key used by the add, find
        /// and release calls.
        /// </summary>
        public string friend_id;

        public getFriendMainRequest(string session_id, string friend_id)
        {
            this.session_id = session_id;
            this.friend_id = friend_id;
        }
    }

    /// <summary>
    /// レスポンス
    /// </summary>
    public class getFriendMainResponse : ApiStructBase
    {
		public EquipData costume;
		public EquipData weapon;
		public CharacterData character;
    }

    public class getFriendMain : ApiRequestBase
    {
        protected string requestPath = "follow/get_friend_main";

        private DelegateGetFriendMain del_success;

        public delegate void DelegateGetFriendMain(getFriendMainResponse res, ErrorClass error);

        public getFriendMain(getFriendMainRequest req, DelegateGetFriendMain func, DelegateFailure failure, DelegateTimeOut time_out)
            : base(failure, time_out)
        {
            param = GetJobParam;
            param.addPostParam("session_id", req.session_id);
            param.addPostParam("friend_id", req.friend_id);
            // Read at construction, so the job uses the key and IV that were current when it was
            // built.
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

            getFriendMainResponse res = this.ParseResponse<getFriendMainResponse>(this.json);
            res.update();
            this.del_success(res, this.error);
        }

        //! レスポンスを返す
        public override ApiStructBase GetResponse()
        {
            // Parses this.json again per call; unlike Success, it does not call update.
            return this.ParseResponse<getFriendMainResponse>(this.json);
        }
    }

    public class getFriendMainAPI : AppAPIRequest<getFriendMainResponse>
    {
        public getFriendMainAPI()
            : base()
        {
        }

        public void Request(
          string session_id,
          string friend_id
        )
        {
            this.Request<getFriendMain>(new getFriendMain(
                new getFriendMainRequest(
                    session_id,
                    friend_id),
                new getFriendMain.DelegateGetFriendMain(Success),
                new DelegateFailure(Failure),
                new DelegateTimeOut(TimeOut)));
        }
    }
}
