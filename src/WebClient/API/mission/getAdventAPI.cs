/*
 * Fetches a story list from mission/get_advent for the given session. getAdventAPI.Request builds
 * the single-field request, wraps it in a getAdvent job and submits it with its inherited Success,
 * Failure and TimeOut handlers; the job encrypts with the current user's key and IV and parses the
 * JSON reply into a getAdventResponse.
 */
using System.Collections.Generic;
using WebClient.Struct;

namespace WebClient.API.mission
{
    public class getAdventRequest
    {
        public getAdventRequest(string session_id)
        {
            this.session_id = session_id;
        }

        public string session_id;
    }
    public class getAdventResponse : ApiStructBase
    {
        public List<StoryData> story_list;
    }
    public class getAdvent : ApiRequestBase
    {
        public delegate void DelegateGetAdvent(getAdventResponse res, ErrorClass error);
        /// <summary>
        /// Only session_id is posted, and GameSystem.instance must already hold the user
        /// parameters, as they are read here.
        /// </summary>
        public getAdvent(getAdventRequest req, getAdvent.DelegateGetAdvent func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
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
        /// Base handling comes first, then the parse, update and the callback, in that order.
        /// </summary>
        public override void Success(UnityEngine.WWW www_)
        {
            base.Success(www_);
            getAdventResponse getAdventResponse = this.ParseResponse<getAdventResponse>(this.json);
            getAdventResponse.update();
            this.del_success(getAdventResponse, this.error);
        }
        /// <summary>
        /// Gives a freshly parsed copy of the reply without update.
        /// </summary>
        public override ApiStructBase GetResponse()
        {
            return this.ParseResponse<getAdventResponse>(this.json);
        }
        protected string requestPath = "mission/get_advent";
        private getAdvent.DelegateGetAdvent del_success;
    }
    public class getAdventAPI : AppAPIRequest<getAdventResponse>
    {
        public void Request(string session_id)
        {
            base.Request<getAdvent>(new getAdvent(new getAdventRequest(session_id), new getAdvent.DelegateGetAdvent(base.Success), new DelegateFailure(base.Failure), new DelegateTimeOut(base.TimeOut)));
        }
    }
}
