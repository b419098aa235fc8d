/*
 * Fetches a story list from mission/get_event for a session. getEventAPI.Request creates the
 * request, wraps it in a getEvent job and submits it, routing the job's outcomes to its inherited
 * Success, Failure and TimeOut handlers; the job encrypts with the user's key and IV and parses
 * the reply into a getEventResponse.
 */
using System.Collections.Generic;
using WebClient.Struct;

namespace WebClient.API.mission
{
    public class getEventRequest
    {
        public getEventRequest(string session_id)
        {
            this.session_id = session_id;
        }

        public string session_id;
    }
    public class getEventResponse : ApiStructBase
    {
        public List<StoryData> story_list;
    }
    public class getEvent : ApiRequestBase
    {
        public delegate void DelegateGetEvent(getEventResponse res, ErrorClass error);
        /// <summary>
        /// Posts session_id alone and reads the encryption key and IV from GameSystem.instance,
        /// which must exist when the job is built.
        /// </summary>
        public getEvent(getEventRequest req, getEvent.DelegateGetEvent func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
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
        /// Order matters here: base handling, the parse of json, update, then the callback with the
        /// response and error.
        /// </summary>
        public override void Success(UnityEngine.WWW www_)
        {
            base.Success(www_);
            getEventResponse getEventResponse = this.ParseResponse<getEventResponse>(this.json);
            getEventResponse.update();
            this.del_success(getEventResponse, this.error);
        }
        /// <summary>
        /// Returns a new, non-updated parse of json on each call.
        /// </summary>
        public override ApiStructBase GetResponse()
        {
            return this.ParseResponse<getEventResponse>(this.json);
        }
        protected string requestPath = "mission/get_event";
        private getEvent.DelegateGetEvent del_success;
    }
    public class getEventAPI : AppAPIRequest<getEventResponse>
    {
        public void Request(string session_id)
        {
            base.Request<getEvent>(new getEvent(new getEventRequest(session_id), new getEvent.DelegateGetEvent(base.Success), new DelegateFailure(base.Failure), new DelegateTimeOut(base.TimeOut)));
        }
    }
}
