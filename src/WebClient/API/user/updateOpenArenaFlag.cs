/*
 * Defines the user/update_open_arena_flag call, whose request holds only a session id. The job
 * sends that id as its one post parameter. It uses an encryption key and VI read from GameSystem's
 * user_param at construction. Success lets the base class handle the reply first, then parses the
 * json into a response carrying an integer result. It applies update() and reports to the delegate
 * with the inherited error.
 */
using UnityEngine;
using WebClient.Struct;

namespace WebClient.API.user
{
    public class updateOpenArenaFlagRequest
    {
        public string session_id;
        public updateOpenArenaFlagRequest(string session_id)
        {
            this.session_id = session_id;
        }
    }
    public class updateOpenArenaFlagResponse : ApiStructBase
    {
        public int result;
    }
    public class updateOpenArenaFlag : ApiRequestBase
    {
        public delegate void DelegateUpdateOpenArenaFlag(updateOpenArenaFlagResponse res, ErrorClass error);
        DelegateUpdateOpenArenaFlag del_success;
        protected string requestPath = "user/update_open_arena_flag";

        /**
        * @brief コンストラクタ
        */
        public updateOpenArenaFlag (
            updateOpenArenaFlagRequest req,
            DelegateUpdateOpenArenaFlag func,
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
            updateOpenArenaFlagResponse response = ParseResponse<updateOpenArenaFlagResponse>(this.json);

            response.update();

            del_success(response, error);
        }
        public override ApiStructBase GetResponse()
        {
            // Serves callers that want the response as the base type; it parses again instead of
            // reusing the object Success built.
            return ParseResponse<updateOpenArenaFlagResponse>(this.json);
        }
    }
}
