/*
 * Describes the user/register call. registerRequest carries a session_id and an access_token,
 * registerResponse holds an integer result, and register is the job that posts both fields. The
 * job's Success parses the reply into registerResponse and calls update() on it. It then passes
 * the response, with the inherited error value, to the delegate given at construction.
 */
using UnityEngine;
using WebClient.Struct;

namespace WebClient.API.user
{
    public class registerRequest
    {
        public string session_id;
        public string access_token;
        public registerRequest(string session_id, string access_token)
        {
            this.session_id = session_id;
            this.access_token = access_token;
        }
    }
    public class registerResponse : ApiStructBase
    {
        public int result;
    }
    public class register : ApiRequestBase
    {
        public delegate void DelegateRegister(registerResponse res, ErrorClass error);
        DelegateRegister del_success;
        protected string requestPath = "user/register";

        /**
        * @brief コンストラクタ
        */
        public register (
            registerRequest req,
            DelegateRegister func,
            DelegateFailure failure,
            DelegateTimeOut time_out
        ) : base(failure, time_out)
        {
            param = GetJobParam;
            param.addPostParam("session_id", req.session_id);
            param.addPostParam("access_token", req.access_token);
            // The encryption key and VI come from GameSystem's user_param when the job is built,
            // not when it is sent.
            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
            del_success = func;
        }
        public override string Path { get { return requestPath; } }
        public override void Success (WWW www_)
        {
            base.Success(www_);
            registerResponse response = ParseResponse<registerResponse>(this.json);

            response.update();

            del_success(response, error);
        }
        public override ApiStructBase GetResponse()
        {
            // Returns a fresh parse of the same json; no update() call is made here.
            return ParseResponse<registerResponse>(this.json);
        }
    }
}
