/*
 * Defines the user/update_open_speed_run_flag call. Its request carries only session_id, which the
 * job posts as a single form field. The failure and time-out delegates go to the base; the success
 * delegate is kept here. On a reply the json is parsed into a response with one integer result,
 * and update() is called on it. The response and the inherited error then go to that delegate.
 */
using UnityEngine;
using WebClient.Struct;

namespace WebClient.API.user
{
    public class updateOpenSpeedRunFlagRequest
    {
        public string session_id;
        public updateOpenSpeedRunFlagRequest(string session_id)
        {
            this.session_id = session_id;
        }
    }
    public class updateOpenSpeedRunFlagResponse : ApiStructBase
    {
        public int result;
    }
    public class updateOpenSpeedRunFlag : ApiRequestBase
    {
        public delegate void DelegateUpdateOpenSpeedRunFlag(updateOpenSpeedRunFlagResponse res, ErrorClass error);
        DelegateUpdateOpenSpeedRunFlag del_success;
        protected string requestPath = "user/update_open_speed_run_flag";

        /**
        * @brief コンストラクタ
        */
        public updateOpenSpeedRunFlag (
            updateOpenSpeedRunFlagRequest req,
            DelegateUpdateOpenSpeedRunFlag func,
            DelegateFailure failure,
            DelegateTimeOut time_out
        ) : base(failure, time_out)
        {
            param = GetJobParam;
            param.addPostParam("session_id", req.session_id);
            // Key and VI are read here from the user's stored parameters, so they must be set
            // before the job is created.
            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
            del_success = func;
        }
        public override string Path { get { return requestPath; } }
        public override void Success (WWW www_)
        {
            base.Success(www_);
            updateOpenSpeedRunFlagResponse response = ParseResponse<updateOpenSpeedRunFlagResponse>(this.json);

            response.update();

            del_success(response, error);
        }
        public override ApiStructBase GetResponse()
        {
            return ParseResponse<updateOpenSpeedRunFlagResponse>(this.json);
        }
    }
}
