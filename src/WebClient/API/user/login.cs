/*
 * Logs in through user/login by posting six device and account fields from a loginRequest. It then
 * passes the parsed loginResponse and the inherited error to the delegate given at construction.
 * Success runs base.Success first, then parses this.json, calls update and invokes del_success.
 */
using UnityEngine;
using WebClient.Struct;

namespace WebClient.API.user
{
    public class login : ApiRequestBase
    {
        public delegate void DelegateLogin(loginResponse res, ErrorClass error);
        DelegateLogin del_success;
        protected string requestPath = "user/login";

        /**
        * @brief コンストラクタ
        */
        public login (
            loginRequest req,
            DelegateLogin func,
            DelegateFailure failure,
            DelegateTimeOut time_out
        ) : base(failure, time_out)
        {
            // No EncryptionKey or EncryptionVI is assigned here. A null func is stored as is and
            // makes Success throw NullReferenceException when it invokes del_success.
            param = GetJobParam;
            param.addPostParam("auth_id", req.auth_id);
            param.addPostParam("app_version", req.app_version);
            param.addPostParam("uuid", req.uuid);
            param.addPostParam("os", req.os);
            param.addPostParam("os_version", req.os_version);
            param.addPostParam("term_name", req.term_name);
            del_success = func;
        }
        public override string Path { get { return requestPath; } }
        public override void Success (WWW www_)
        {
            base.Success(www_);
            loginResponse response = ParseResponse<loginResponse>(this.json);

            response.update();

            del_success(response, error);
        }
        public override ApiStructBase GetResponse()
        {
            return ParseResponse<loginResponse>(this.json);
        }
    }
}
