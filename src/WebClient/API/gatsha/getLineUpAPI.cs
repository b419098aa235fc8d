/*
 * Fetches the lineup for one lottery from gatsha/get_line_up. getLineUpAPI.Request wraps the
 * session id and lottery id. The getLineUp constructor posts both, the id as an int, and reads the
 * encryption key and IV from the current user parameters. The inherited Request sends the job. On
 * success the reply is parsed into a getLineUpResponse with an int result and a list of ints.
 * update is called, and getLineUpAPI.Success gets the response with the job's error.
 */
using WebClient;
using WebClient.Struct;
using System.Collections.Generic;

namespace WebClient.API.gatsha
{
    /// <summary>
    /// リクエスト
    /// </summary>
    public class getLineUpRequest
    {
        public string session_id;
        /// <summary>
        /// Posted under the key lottery_id, while boxLineup posts its id as gatsha_lottery_id.
        /// </summary>
        public int lottery_id;

        public getLineUpRequest(string session_id, int lottery_id)
        {
            this.session_id = session_id;
            this.lottery_id = lottery_id;
        }
    }

    /// <summary>
    /// レスポンス
    /// </summary>
    public class getLineUpResponse : ApiStructBase
    {
        public int result;
        /// <summary>
        /// A plain list of ints; this code does not interpret their values.
        /// </summary>
        public List<int> lineup;
    }

    public class getLineUp : ApiRequestBase
    {
        protected string requestPath = "gatsha/get_line_up";

        private DelegateGetLineUp del_success;

        public delegate void DelegateGetLineUp(getLineUpResponse res, ErrorClass error);

        public getLineUp(getLineUpRequest req, DelegateGetLineUp func, DelegateFailure failure, DelegateTimeOut time_out)
            : base(failure, time_out)
        {
            param = GetJobParam;
            param.addPostParam("session_id", req.session_id);
            param.addPostParam("lottery_id", req.lottery_id);
            // The key and IV are read at construction, not at send time.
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

            getLineUpResponse res = this.ParseResponse<getLineUpResponse>(this.json);
            res.update();
            this.del_success(res, this.error);
        }

        //! レスポンスを返す
        public override ApiStructBase GetResponse()
        {
            // Reparses this.json on each call without calling update.
            return this.ParseResponse<getLineUpResponse>(this.json);
        }
    }

    public class getLineUpAPI : AppAPIRequest<getLineUpResponse>
    {
        public getLineUpAPI()
            : base()
        {
        }

        public void Request(
          string session_id,
          int lottery_id
        )
        {
            this.Request<getLineUp>(new getLineUp(
                new getLineUpRequest(
                    session_id,
                    lottery_id),
                new getLineUp.DelegateGetLineUp(Success),
                new DelegateFailure(Failure),
                new DelegateTimeOut(TimeOut)));
        }
    }
}
