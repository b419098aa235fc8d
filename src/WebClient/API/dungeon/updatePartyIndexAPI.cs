/*
 * Posts the selected party number for a session. updatePartyIndexAPI.Request wraps the session id
 * and party number. The updatePartyIndex constructor adds both to the POST parameters and reads
 * the encryption key and IV from the current user parameters. The inherited Request then sends the
 * job. On success the reply is parsed into an updatePartyIndexResponse with a single int result.
 * update is called, and the callback gets the response along with the job's error.
 */
using WebClient;
using WebClient.Struct;

namespace WebClient.API.dungeon
{
    /// <summary>
    /// リクエスト
    /// </summary>
    public class updatePartyIndexRequest
    {
        public string session_id;
        /// <summary>
        /// Posted as given; no range check on the party number happens here.
        /// </summary>
        public int select_party_num;

        public updatePartyIndexRequest(string session_id, int select_party_num)
        {
            this.session_id = session_id;
            this.select_party_num = select_party_num;
        }
    }

    /// <summary>
    /// レスポンス
    /// </summary>
    public class updatePartyIndexResponse : ApiStructBase
    {
        /// <summary>
        /// Only an int result is read from the reply; its values are not checked in this code.
        /// </summary>
        public int result;
    }

    public class updatePartyIndex : ApiRequestBase
    {
        protected string requestPath = "dungeon/update_party_index";

        private DelegateUpdatePartyIndex del_success;

        public delegate void DelegateUpdatePartyIndex(updatePartyIndexResponse res, ErrorClass error);

        public updatePartyIndex(updatePartyIndexRequest req, DelegateUpdatePartyIndex func, DelegateFailure failure, DelegateTimeOut time_out)
            : base(failure, time_out)
        {
            param = GetJobParam;
            param.addPostParam("session_id", req.session_id);
            param.addPostParam("select_party_num", req.select_party_num);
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

            updatePartyIndexResponse res = this.ParseResponse<updatePartyIndexResponse>(this.json);
            res.update();
            // The error field is handed over with the response even on the success path.
            this.del_success(res, this.error);
        }

        //! レスポンスを返す
        public override ApiStructBase GetResponse()
        {
            // Each call parses this.json again and does not call update.
            return this.ParseResponse<updatePartyIndexResponse>(this.json);
        }
    }

    public class updatePartyIndexAPI : AppAPIRequest<updatePartyIndexResponse>
    {
        public updatePartyIndexAPI()
            : base()
        {
        }

        public void Request(
          string session_id,
          int select_party_num
        )
        {
            this.Request<updatePartyIndex>(new updatePartyIndex(
                new updatePartyIndexRequest(
                    session_id,
                    select_party_num),
                new updatePartyIndex.DelegateUpdatePartyIndex(Success),
                new DelegateFailure(Failure),
                new DelegateTimeOut(TimeOut)));
        }
    }
}
