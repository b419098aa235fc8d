/*
 * Fetches a list of integers named mission_list from mission/get_new_icon for a session.
 * getNewIconAPI.Request builds the request, wraps it in a getNewIcon job and submits it with its
 * inherited Success, Failure and TimeOut handlers; the job encrypts with the user's key and IV and
 * parses the JSON reply into a getNewIconResponse.
 */
using System.Collections.Generic;
using WebClient.Struct;

namespace WebClient.API.mission
{
    public class getNewIconRequest
    {
        public getNewIconRequest(string session_id)
        {
            this.session_id = session_id;
        }

        public string session_id;
    }
    public class getNewIconResponse : ApiStructBase
    {
        public List<int> mission_list;
    }
    public class getNewIcon : ApiRequestBase
    {
        public delegate void DelegateGetNewIcon(getNewIconResponse res, ErrorClass error);
        /// <summary>
        /// Posts the session id only, and the encryption key and IV are read from the global user
        /// parameters here.
        /// </summary>
        public getNewIcon(getNewIconRequest req, getNewIcon.DelegateGetNewIcon func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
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
        /// Calls update on the parsed response before the callback receives it together with the
        /// job's error.
        /// </summary>
        public override void Success(UnityEngine.WWW www_)
        {
            base.Success(www_);
            getNewIconResponse getNewIconResponse = this.ParseResponse<getNewIconResponse>(this.json);
            getNewIconResponse.update();
            this.del_success(getNewIconResponse, this.error);
        }
        /// <summary>
        /// Parses json again, so callers get a separate, non-updated object.
        /// </summary>
        public override ApiStructBase GetResponse()
        {
            return this.ParseResponse<getNewIconResponse>(this.json);
        }
        protected string requestPath = "mission/get_new_icon";
        private getNewIcon.DelegateGetNewIcon del_success;
    }
    public class getNewIconAPI : AppAPIRequest<getNewIconResponse>
    {
        public void Request(string session_id)
        {
            base.Request<getNewIcon>(new getNewIcon(new getNewIconRequest(session_id), new getNewIcon.DelegateGetNewIcon(base.Success), new DelegateFailure(base.Failure), new DelegateTimeOut(base.TimeOut)));
        }
    }
}
