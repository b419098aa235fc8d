/*
 * Fetches main-story progress from mission/get_main_progress as a list of ReleaseStatus entries.
 * getMainProgressAPI.Request builds a session-only request, wraps it in a getMainProgress job and
 * submits it with its inherited Success, Failure and TimeOut handlers. The job encrypts with the
 * current user's key and IV and parses the JSON reply.
 */
using System.Collections.Generic;
using WebClient.Struct;

namespace WebClient.API.mission
{
    public class getMainProgressRequest
    {
        public getMainProgressRequest(string session_id)
        {
            this.session_id = session_id;
        }

        public string session_id;
    }
    public class getMainProgressResponse : ApiStructBase
    {
        public List<ReleaseStatus> mission_ids;
    }
    public class getMainProgress : ApiRequestBase
    {
        public delegate void DelegateGetMainProgress(getMainProgressResponse res, ErrorClass error);
        /// <summary>
        /// Only session_id is posted; the key and IV are taken from the shared user parameters at
        /// construction, so GameSystem.instance must already be initialised.
        /// </summary>
        public getMainProgress(getMainProgressRequest req, getMainProgress.DelegateGetMainProgress func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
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
        /// The response is built from json after the base handler, updated, then handed with
        /// this.error to the callback.
        /// </summary>
        public override void Success(UnityEngine.WWW www_)
        {
            base.Success(www_);
            getMainProgressResponse getMainProgressResponse = this.ParseResponse<getMainProgressResponse>(this.json);
            getMainProgressResponse.update();
            this.del_success(getMainProgressResponse, this.error);
        }
        /// <summary>
        /// Each call parses json again and skips update.
        /// </summary>
        public override ApiStructBase GetResponse()
        {
            return this.ParseResponse<getMainProgressResponse>(this.json);
        }
        protected string requestPath = "mission/get_main_progress";
        private getMainProgress.DelegateGetMainProgress del_success;
    }
    public class getMainProgressAPI : AppAPIRequest<getMainProgressResponse>
    {
        public void Request(string session_id)
        {
            base.Request<getMainProgress>(new getMainProgress(new getMainProgressRequest(session_id), new getMainProgress.DelegateGetMainProgress(base.Success), new DelegateFailure(base.Failure), new DelegateTimeOut(base.TimeOut)));
        }
    }
}
