/*
 * Defines the user/set_user_introduce call, which posts a session_id and a change_introduce
 * string. The job's constructor copies both into post parameters and reads the encryption key and
 * VI from GameSystem's user_param. It stores the success delegate and passes the failure and
 * time-out delegates to the base constructor. A reply is parsed into setUserIntroduceResponse,
 * whose only field is an integer result. update() then runs, and the delegate receives the
 * response and the inherited error.
 */
using UnityEngine;
using WebClient.Struct;

namespace WebClient.API.user
{
    public class setUserIntroduceRequest
    {
        public string session_id;
        public string change_introduce;
        public setUserIntroduceRequest(string session_id, string change_introduce)
        {
            this.session_id = session_id;
            this.change_introduce = change_introduce;
        }
    }
    public class setUserIntroduceResponse : ApiStructBase
    {
        public int result;
    }
    public class setUserIntroduce : ApiRequestBase
    {
        public delegate void DelegateSetUserIntroduce(setUserIntroduceResponse res, ErrorClass error);
        DelegateSetUserIntroduce del_success;
        protected string requestPath = "user/set_user_introduce";

        /**
        * @brief コンストラクタ
        */
        public setUserIntroduce (
            setUserIntroduceRequest req,
            DelegateSetUserIntroduce func,
            DelegateFailure failure,
            DelegateTimeOut time_out
        ) : base(failure, time_out)
        {
            param = GetJobParam;
            param.addPostParam("session_id", req.session_id);
            // The text is posted exactly as given; this class does no length or empty check on it.
            param.addPostParam("change_introduce", req.change_introduce);
            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
            del_success = func;
        }
        public override string Path { get { return requestPath; } }
        public override void Success (WWW www_)
        {
            base.Success(www_);
            setUserIntroduceResponse response = ParseResponse<setUserIntroduceResponse>(this.json);

            response.update();

            del_success(response, error);
        }
        public override ApiStructBase GetResponse()
        {
            return ParseResponse<setUserIntroduceResponse>(this.json);
        }
    }
}
