/*
 * Defines the job for gatsha/box_lineup, which boxLineupAPI builds from a session id and a gatsha
 * lottery id. The boxLineup constructor posts both values, reads the encryption key and IV from
 * the current user parameters, and stores the callback. On success the reply is parsed into a
 * boxLineupResponse with an int result and a list of LotteryBoxItem entries. update is called, and
 * the callback receives the response with the job's error.
 */
using WebClient;
using WebClient.Struct;
using System.Collections.Generic;

namespace WebClient.API.gatsha
{
    /// <summary>
    /// リクエスト
    /// </summary>
    public class boxLineupRequest
    {
        public string session_id;
        public int gatsha_lottery_id;

        public boxLineupRequest(string session_id, int gatsha_lottery_id)
        {
            this.session_id = session_id;
            this.gatsha_lottery_id = gatsha_lottery_id;
        }
    }

    /// <summary>
    /// レスポンス
    /// </summary>
    public class boxLineupResponse : ApiStructBase
    {
        public int result;
        public List<LotteryBoxItem> box_item;
    }

    public class boxLineup : ApiRequestBase
    {
        protected string requestPath = "gatsha/box_lineup";

        private DelegateBoxLineup del_success;

        public delegate void DelegateBoxLineup(boxLineupResponse res, ErrorClass error);

        public boxLineup(boxLineupRequest req, DelegateBoxLineup func, DelegateFailure failure, DelegateTimeOut time_out)
            : base(failure, time_out)
        {
            param = GetJobParam;
            param.addPostParam("session_id", req.session_id);
            // The lottery id is an int posted as given; no range check happens here.
            param.addPostParam("gatsha_lottery_id", req.gatsha_lottery_id);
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

            boxLineupResponse res = this.ParseResponse<boxLineupResponse>(this.json);
            res.update();
            this.del_success(res, this.error);
        }

        //! レスポンスを返す
        public override ApiStructBase GetResponse()
        {
            // Parses this.json again on each call and does not call update.
            return this.ParseResponse<boxLineupResponse>(this.json);
        }
    }
}
