/*
 * Requests a range of recommended users through follow/get_recommend_user_list.
 * getRecommendUserListAPI.Request wraps the session id, offset and count. The getRecommendUserList
 * constructor posts these three values and takes the encryption key and IV from the current user
 * parameters, and the inherited Request sends the job. On success this.json is parsed into a
 * getRecommendUserListResponse and update runs. The callback then receives the response with the
 * job's error.
 */
using WebClient;
using WebClient.Struct;

namespace WebClient.API.follow
{
    /// <summary>
    /// リクエスト
    /// </summary>
    public class getRecommendUserListRequest
    {
        public string session_id;
        /// <summary>
        /// offset and count are posted as given; this code does not check for negative or zero
        /// values.
        /// </summary>
        public int offset;
        public int count;

        public getRecommendUserListRequest(string session_id, int offset, int count)
        {
            this.session_id = session_id;
            this.offset = offset;
            this.count = count;
        }
    }

	public class getRecommendUserList :ApiRequestBase
    {
        protected string requestPath = "follow/get_recommend_user_list";

		private DelegateGetRecommendUserList del_success;

		public delegate void DelegateGetRecommendUserList(getRecommendUserListResponse res, ErrorClass error);

		public getRecommendUserList(getRecommendUserListRequest req, DelegateGetRecommendUserList func, DelegateFailure failure, DelegateTimeOut time_out)
            : base (failure, time_out)
        {
            param = GetJobParam;
			param.addPostParam("session_id", req.session_id);
			param.addPostParam("offset", req.offset);
			param.addPostParam("count", req.count);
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
            // The base handler runs before this.json is parsed below.
            base.Success(www_);

			getRecommendUserListResponse res = this.ParseResponse<getRecommendUserListResponse>(this.json);
			res.update();
			this.del_success(res, this.error);
        }

        //! レスポンスを返す
		public override ApiStructBase GetResponse()
		{
			// Reparses this.json on each call and skips update.
			return this.ParseResponse<getRecommendUserListResponse>(this.json);
		}
    }

    public class getRecommendUserListAPI : AppAPIRequest<getRecommendUserListResponse>
    {
        public getRecommendUserListAPI()
            :base()
        {
        }

        public void Request(
          string session_id,
          int offset,
          int count
        )
        {
			// Success, Failure and TimeOut are the inherited handlers of this class, bound into
			// the job as its callbacks.
			this.Request<getRecommendUserList>(new getRecommendUserList(
				new getRecommendUserListRequest(
					session_id,
					offset,
					count),
				new getRecommendUserList.DelegateGetRecommendUserList(Success),
				new DelegateFailure(Failure),
				new DelegateTimeOut(TimeOut)));
        }
    }
}
