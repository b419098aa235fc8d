/*
 * Requests a range of users from follow/get_user_list. getUserListAPI.Request wraps the session
 * id, offset, count and is_party value. The getUserList constructor posts these four values in
 * that order, takes the encryption key and IV from the current user parameters, and stores the
 * callback. The inherited Request sends the job. On success this.json is parsed into a
 * getUserListResponse and update runs. getUserListAPI.Success then gets the response with the
 * job's error.
 */
using WebClient;
using WebClient.Struct;

namespace WebClient.API.follow
{
    /// <summary>
    /// リクエスト
    /// </summary>
    public class getUserListRequest
    {
        public string session_id;
        public int offset;
        public int count;
        /// <summary>
        /// is_party is an int posted as given; no value range is enforced here.
        /// </summary>
        public int is_party;

        public getUserListRequest(string session_id, int offset, int count, int is_party)
        {
            this.session_id = session_id;
            this.offset = offset;
            this.count = count;
            this.is_party = is_party;
        }
    }

	public class getUserList :ApiRequestBase
    {
        protected string requestPath = "follow/get_user_list";

		private DelegateGetUserList del_success;

		public delegate void DelegateGetUserList(getUserListResponse res, ErrorClass error);

		public getUserList(getUserListRequest req, DelegateGetUserList func, DelegateFailure failure, DelegateTimeOut time_out)
            : base (failure, time_out)
        {
            param = GetJobParam;
			param.addPostParam("session_id", req.session_id);
			param.addPostParam("offset", req.offset);
			param.addPostParam("count", req.count);
			// This is the one parameter this call adds beyond the recommend list call, which posts
			// only session id, offset and count.
			param.addPostParam("is_party", req.is_party);
            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
			del_success = func;
        }

        public override string Path
        {
            get { return requestPath; }
        }

        //! 成功時用のデリゲート
		public override void Success( UnityEngine.WWW www_ )
        {
            base.Success(www_);

			getUserListResponse res = this.ParseResponse<getUserListResponse>(this.json);
			res.update();
			this.del_success(res, this.error);
        }

        //! レスポンスを返す
		public override ApiStructBase GetResponse()
		{
			// Reparses this.json and leaves out the update call.
			return this.ParseResponse<getUserListResponse>(this.json);
		}
    }

    public class getUserListAPI : AppAPIRequest<getUserListResponse>
    {
        public getUserListAPI()
            :base()
        {
        }

        public void Request(
          string session_id,
          int offset,
          int count,
		  int is_party
        )
        {
			this.Request<getUserList>(new getUserList(
				new getUserListRequest(
					session_id,
					offset,
					count,
					is_party),
				new getUserList.DelegateGetUserList(Success),
				new DelegateFailure(Failure),
				new DelegateTimeOut(TimeOut)));
        }
    }
}
