/*
 * Calls quest/get_continue_gem for a session and returns a result code, a reduce value, a message
 * string and the user's gem count. getContinueGemAPI.Request builds the request, wraps it in a
 * getContinueGem job and submits it with its inherited Success, Failure and TimeOut handlers; the
 * job encrypts with the user's key and IV.
 */
using WebClient.Struct;

namespace WebClient.API.quest
{
    public class getContinueGemRequest
    {
        public getContinueGemRequest(string session_id)
        {
            this.session_id = session_id;
        }

        public string session_id;
    }
    public class getContinueGemResponse : ApiStructBase
    {
        public int result;

        public int reduce;

        public string message;

        public int user_gem;
    }
    public class getContinueGem : ApiRequestBase
    {
        public delegate void DelegateGetContinueGem(getContinueGemResponse res, ErrorClass error);
        /// <summary>
        /// Posts session_id alone; the key and IV come from the global user parameters at
        /// construction time.
        /// </summary>
        public getContinueGem(getContinueGemRequest req, getContinueGem.DelegateGetContinueGem func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
        {
            this.param = base.GetJobParam;
            this.param.addPostParam("session_id", req.session_id);
            this.EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            this.EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
            this.del_success = func;
        }
        public override string Path
        {
            get
            {
                return this.requestPath;
            }
        }
        /// <summary>
        /// The parse, update and callback follow the base handler in that order, and the callback
        /// also receives this.error.
        /// </summary>
        public override void Success(UnityEngine.WWW www_)
        {
            base.Success(www_);
            getContinueGemResponse getContinueGemResponse = this.ParseResponse<getContinueGemResponse>(this.json);
            getContinueGemResponse.update();
            this.del_success(getContinueGemResponse, this.error);
        }
        /// <summary>
        /// Parses json again on each call; update is not applied.
        /// </summary>
        public override ApiStructBase GetResponse()
        {
            return this.ParseResponse<getContinueGemResponse>(this.json);
        }
        protected string requestPath = "quest/get_continue_gem";
        private getContinueGem.DelegateGetContinueGem del_success;
    }
    public class getContinueGemAPI : AppAPIRequest<getContinueGemResponse>
    {
        public void Request(string session_id)
        {
            base.Request<getContinueGem>(new getContinueGem(new getContinueGemRequest(session_id), new getContinueGem.DelegateGetContinueGem(base.Success), new DelegateFailure(base.Failure), new DelegateTimeOut(base.TimeOut)));
        }
    }
}
