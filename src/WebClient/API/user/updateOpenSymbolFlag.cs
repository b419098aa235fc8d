/*
 * Defines the user/update_open_symbol_flag call, which sends only the session id. The constructor
 * builds the post parameters, picks up the encryption key and VI from GameSystem's user_param, and
 * stores the success delegate. Success runs the base handling, parses this.json into a response
 * with an integer result, applies update() and passes the response and inherited error on.
 * GetResponse offers the same parse without update().
 */
using UnityEngine;
using WebClient.Struct;

namespace WebClient.API.user
{
    public class updateOpenSymbolFlagRequest
    {
        public string session_id;
        public updateOpenSymbolFlagRequest(string session_id)
        {
            this.session_id = session_id;
        }
    }
    public class updateOpenSymbolFlagResponse : ApiStructBase
    {
        public int result;
    }
    public class updateOpenSymbolFlag : ApiRequestBase
    {
        public delegate void DelegateUpdateOpenSymbolFlag(updateOpenSymbolFlagResponse res, ErrorClass error);
        DelegateUpdateOpenSymbolFlag del_success;
        protected string requestPath = "user/update_open_symbol_flag";

        /**
        * @brief コンストラクタ
        */
        public updateOpenSymbolFlag (
            updateOpenSymbolFlagRequest req,
            DelegateUpdateOpenSymbolFlag func,
            DelegateFailure failure,
            DelegateTimeOut time_out
        ) : base(failure, time_out)
        {
            param = GetJobParam;
            param.addPostParam("session_id", req.session_id);
            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
            // Only the success delegate is held here; failure and time-out were handed to the base
            // constructor.
            del_success = func;
        }
        public override string Path { get { return requestPath; } }
        public override void Success (WWW www_)
        {
            base.Success(www_);
            updateOpenSymbolFlagResponse response = ParseResponse<updateOpenSymbolFlagResponse>(this.json);

            response.update();

            // Called only after update() has returned.
            del_success(response, error);
        }
        public override ApiStructBase GetResponse()
        {
            return ParseResponse<updateOpenSymbolFlagResponse>(this.json);
        }
    }
}
