/*
 * One call, roulette/get_result, sends a uuid instead of a session id but still encrypts with the
 * api_key and api_vi read from the shared user parameters at construction. Success parses the
 * inherited json, runs update and passes the result with this.error to the delegate. No
 * AppAPIRequest wrapper is declared, so get_result is built directly with its three delegates.
 */
namespace WebClient.API.roulette {
    /////////////////////////////////////////////////////////////////
    
    public class get_resultRequest{
        public string uuid;

        public get_resultRequest(string uuid){
            this.uuid = uuid;
        }
    }

    public class get_resultResponse : WebClient.Struct.ApiStructBase {

        public int result;
    }

    public class get_result : ApiRequestBase {
        protected string requestPath = "roulette/get_result";

        public override string Path { get { return requestPath; } }

        public delegate void DelegateGetResult(get_resultResponse res, ErrorClass error);
        DelegateGetResult del_success;

        public get_result(get_resultRequest req, DelegateGetResult func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out){
            this.param = GetJobParam;
            // uuid is the only key; no session_id is posted.
            this.param.addPostParam("uuid", req.uuid);

            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

            this.del_success = func;
        }

        public override void Success(UnityEngine.WWW www_){
            base.Success(www_);
            get_resultResponse res = ParseResponse<get_resultResponse>(json);

            res.update();
            del_success(res,this.error);
        }

        public override WebClient.Struct.ApiStructBase GetResponse(){
            return ParseResponse<get_resultResponse>(json);
        }
    }
}
