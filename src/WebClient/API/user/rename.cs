/*
 * Describes the user/rename call. The request carries a session_id and the new_name to set, and
 * the job posts both as form fields under those exact keys. On success the reply's json becomes a
 * renameResponse with an integer result, and update() is applied to it. The response then goes to
 * the delegate together with the inherited error value.
 */
using UnityEngine;
using WebClient.Struct;

namespace WebClient.API.user
{
    public class renameRequest
    {
        public string session_id;
        public string new_name;
        public renameRequest(string session_id, string new_name)
        {
            this.session_id = session_id;
            this.new_name = new_name;
        }
    }
    public class renameResponse : ApiStructBase
    {
        public int result;
    }
    public class rename : ApiRequestBase
    {
        public delegate void DelegateRename(renameResponse res, ErrorClass error);
        DelegateRename del_success;
        protected string requestPath = "user/rename";

        /**
        * @brief コンストラクタ
        */
        public rename (
            renameRequest req,
            DelegateRename func,
            DelegateFailure failure,
            DelegateTimeOut time_out
        ) : base(failure, time_out)
        {
            param = GetJobParam;
            param.addPostParam("session_id", req.session_id);
            param.addPostParam("new_name", req.new_name);
            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
            del_success = func;
        }
        public override string Path { get { return requestPath; } }
        public override void Success (WWW www_)
        {
            base.Success(www_);
            // base.Success runs first, then the json is parsed; the caller's delegate receives the
            // parsed object, not the raw reply.
            renameResponse response = ParseResponse<renameResponse>(this.json);

            response.update();

            del_success(response, error);
        }
        public override ApiStructBase GetResponse()
        {
            return ParseResponse<renameResponse>(this.json);
        }
    }
}
