/*
 * Fetches the mission schedule from mission/get_schedule as a list of MissionScheduleInfo.
 * getScheduleAPI.Request builds a session-only request, wraps it in a getSchedule job and submits
 * it with its inherited Success, Failure and TimeOut handlers. The job encrypts with the current
 * user's key and IV and parses the JSON reply.
 */
using System.Collections.Generic;
using WebClient.Struct;

namespace WebClient.API.mission
{
    public class getScheduleRequest
    {
        public getScheduleRequest(string session_id)
        {
            this.session_id = session_id;
        }

        public string session_id;
    }
    public class getScheduleResponse : ApiStructBase
    {
        public List<MissionScheduleInfo> schedule;
    }
    public class getSchedule : ApiRequestBase
    {
        public delegate void DelegateGetSchedule(getScheduleResponse res, ErrorClass error);
        /// <summary>
        /// Posts only session_id; the key and IV come from the global user parameters at
        /// construction, which must be ready by then.
        /// </summary>
        public getSchedule(getScheduleRequest req, getSchedule.DelegateGetSchedule func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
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
        /// After the base handler, json is parsed, updated and passed with this.error to the stored
        /// callback.
        /// </summary>
        public override void Success(UnityEngine.WWW www_)
        {
            base.Success(www_);
            getScheduleResponse getScheduleResponse = this.ParseResponse<getScheduleResponse>(this.json);
            getScheduleResponse.update();
            this.del_success(getScheduleResponse, this.error);
        }
        /// <summary>
        /// Returns a new parse of json on each call, without update.
        /// </summary>
        public override ApiStructBase GetResponse()
        {
            return this.ParseResponse<getScheduleResponse>(this.json);
        }
        protected string requestPath = "mission/get_schedule";
        private getSchedule.DelegateGetSchedule del_success;
    }
    public class getScheduleAPI : AppAPIRequest<getScheduleResponse>
    {
        public void Request(string session_id)
        {
            base.Request<getSchedule>(new getSchedule(new getScheduleRequest(session_id), new getSchedule.DelegateGetSchedule(base.Success), new DelegateFailure(base.Failure), new DelegateTimeOut(base.TimeOut)));
        }
    }
}
