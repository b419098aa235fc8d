/*
 * Fetches the lottery list from gatsha/get_lottery_list. getLotteryListAPI.Request wraps the
 * session id. The getLotteryList constructor posts it, reads the encryption key and IV from the
 * current user parameters, and stores the callback. The inherited Request sends the job. On
 * success the reply is parsed into a getLotteryListResponse with an int result, a list of
 * LotteryList entries and a list of ints named unopened. update is called, and the callback
 * receives the response with the job's error.
 */
using WebClient;
using WebClient.Struct;
using System.Collections.Generic;

namespace WebClient.API.gatsha
{
    /// <summary>
    /// リクエスト
    /// </summary>
    public class getLotteryListRequest
    {
        public string session_id;

        public getLotteryListRequest(string session_id)
        {
            this.session_id = session_id;
        }
    }

    /// <summary>
    /// レスポンス
    /// </summary>
    public class getLotteryListResponse : ApiStructBase
    {
        public int result;
        public List<LotteryList> lottery_list;
        /// <summary>
        /// A separate int list beside lottery_list; nothing here links its values to the entries
        /// above.
        /// </summary>
        public List<int> unopened;
    }

    public class getLotteryList : ApiRequestBase
    {
        protected string requestPath = "gatsha/get_lottery_list";

        private DelegateGetLotteryList del_success;

        public delegate void DelegateGetLotteryList(getLotteryListResponse res, ErrorClass error);

        public getLotteryList(getLotteryListRequest req, DelegateGetLotteryList func, DelegateFailure failure, DelegateTimeOut time_out)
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

            getLotteryListResponse res = this.ParseResponse<getLotteryListResponse>(this.json);
            res.update();
            // The job's error field goes to the callback alongside the parsed response even on
            // this success path.
            this.del_success(res, this.error);
        }

        //! レスポンスを返す
        public override ApiStructBase GetResponse()
        {
            // Parses this.json again and skips update.
            return this.ParseResponse<getLotteryListResponse>(this.json);
        }
    }

    public class getLotteryListAPI : AppAPIRequest<getLotteryListResponse>
    {
        public getLotteryListAPI()
            : base()
        {
        }

        public void Request(
          string session_id)
        {
            this.Request<getLotteryList>(new getLotteryList(
                new getLotteryListRequest(
                    session_id),
                new getLotteryList.DelegateGetLotteryList(Success),
                new DelegateFailure(Failure),
                new DelegateTimeOut(TimeOut)));
        }
    }
}
