/*
 * Fetches the quest mission list from quest/get_mission_list as MissionInfo entries plus a result
 * code. getMissionListAPI.Request builds a session-only request, wraps it in a getMissionList job
 * and submits it with its inherited Success, Failure and TimeOut handlers. The job encrypts with
 * the current user's key and IV and parses the JSON reply.
 */
using System.Collections.Generic;
using WebClient.Struct;

namespace WebClient.API.quest
{
    public class getMissionListRequest
    {
        public getMissionListRequest(string session_id)
        {
            this.session_id = session_id;
        }

        public string session_id;
    }
    public class getMissionListResponse : ApiStructBase
    {
        public List<MissionInfo> mission_list;

        public int result;
    }
    public class getMissionList : ApiRequestBase
    {
        public delegate void DelegateGetMissionList(getMissionListResponse res, ErrorClass error);
        /// <summary>
        /// Posts only session_id, and GameSystem.instance must be initialised, as the key and IV
        /// are read here.
        /// </summary>
        public getMissionList(getMissionListRequest req, getMissionList.DelegateGetMissionList func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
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
        /// After the base handler the reply is parsed, updated and given with this.error to the
        /// callback.
        /// </summary>
        public override void Success(UnityEngine.WWW www_)
        {
            base.Success(www_);
            getMissionListResponse getMissionListResponse = this.ParseResponse<getMissionListResponse>(this.json);
            getMissionListResponse.update();
            this.del_success(getMissionListResponse, this.error);
        }
        /// <summary>
        /// Builds a new, non-updated object from json on each call.
        /// </summary>
        public override ApiStructBase GetResponse()
        {
            return this.ParseResponse<getMissionListResponse>(this.json);
        }
        protected string requestPath = "quest/get_mission_list";
        private getMissionList.DelegateGetMissionList del_success;
    }
    public class getMissionListAPI : AppAPIRequest<getMissionListResponse>
    {
        public void Request(string session_id)
        {
            base.Request<getMissionList>(new getMissionList(new getMissionListRequest(session_id), new getMissionList.DelegateGetMissionList(base.Success), new DelegateFailure(base.Failure), new DelegateTimeOut(base.TimeOut)));
        }
    }
}
