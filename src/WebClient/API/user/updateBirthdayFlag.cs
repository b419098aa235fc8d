/*
 * Defines the user/update_birthday_flag call, which needs only the session id. The job posts
 * session_id, takes its encryption key and VI from the user's stored parameters, and keeps the
 * success delegate for later. When the reply comes in, Success parses it into a response with an
 * integer result and calls update() on it. It then passes the response on with the inherited
 * error.
 */
using UnityEngine;
using WebClient.Struct;

namespace WebClient.API.user
{
    public class updateBirthdayFlagRequest
    {
        public string session_id;
        public updateBirthdayFlagRequest(string session_id)
        {
            this.session_id = session_id;
        }
    }
    public class updateBirthdayFlagResponse : ApiStructBase
    {
        public int result;
    }
    public class updateBirthdayFlag : ApiRequestBase
    {
        public delegate void DelegateUpdateBirthdayFlag(updateBirthdayFlagResponse res, ErrorClass error);
        DelegateUpdateBirthdayFlag del_success;
        protected string requestPath = "user/update_birthday_flag";

        /**
        * @brief コンストラクタ
        */
        public updateBirthdayFlag (
            updateBirthdayFlagRequest req,
            DelegateUpdateBirthdayFlag func,
            DelegateFailure failure,
            DelegateTimeOut time_out
        ) : base(failure, time_out)
        {
            param = GetJobParam;
            param.addPostParam("session_id", req.session_id);
            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
            del_success = func;
        }
        public override string Path { get { return requestPath; } }
        public override void Success (WWW www_)
        {
            base.Success(www_);
            updateBirthdayFlagResponse response = ParseResponse<updateBirthdayFlagResponse>(this.json);

            response.update();

            // func must not be null; the delegate is invoked here without a check.
            del_success(response, error);
        }
        public override ApiStructBase GetResponse()
        {
            // Separate parse of the same json, returned without update().
            return ParseResponse<updateBirthdayFlagResponse>(this.json);
        }
    }
}
