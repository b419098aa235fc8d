/*
 * Reports a finished mission to mission/_mission_result and returns the reward data.
 * MissionResultAPI.Request packs the session, action and status into a MissionResultRequest, wraps
 * it in a MissionResult job and submits it, with its own inherited Success, Failure and TimeOut
 * handlers as the callbacks. The job posts the fields, encrypts with the current user's key and
 * IV, and parses the JSON reply into a MissionResultResponse.
 */
using System.Collections.Generic;
using WebClient.Struct;

namespace WebClient.API.mission
{
    public class MissionResultRequest
    {
        /// <summary>
        /// Copies the values as given, with no check for null or range.
        /// </summary>
        public MissionResultRequest(string session_id, string mission_action, int resultStatus)
        {
            this.session_id = session_id;
            this.mission_action = mission_action;
            this.resultStatus = resultStatus;
        }

        public string session_id;

        public string mission_action;

        public int resultStatus;
    }
    public class MissionResultResponse : ApiStructBase
    {
        public List<GetItemData> drop;

        public int exp;

        public int rank_up;

        public int gold;

        public int total_exp;

        public int material;

        public List<EquipData> memoria;
    }
    public class MissionResult : ApiRequestBase
    {
        public delegate void DelegateMissionResult(MissionResultResponse res, ErrorClass error);
        /// <summary>
        /// GameSystem.instance and its user parameters must be reachable here, because the key and
        /// IV are read during construction rather than at send time.
        /// </summary>
        public MissionResult(MissionResultRequest req, MissionResult.DelegateMissionResult func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
        {
            this.param = base.GetJobParam;
            this.param.addPostParam("session_id", req.session_id);
            this.param.addPostParam("mission_action", req.mission_action);
            this.param.addPostParam("resultStatus", req.resultStatus);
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
        /// Parsing waits until the base handler has run, and update is applied before the callback
        /// receives the response and the error object.
        /// </summary>
        public override void Success(UnityEngine.WWW www_)
        {
            base.Success(www_);
            MissionResultResponse missionResultResponse = this.ParseResponse<MissionResultResponse>(this.json);
            missionResultResponse.update();
            this.del_success(missionResultResponse, this.error);
        }
        /// <summary>
        /// Parses json again on every call without update, giving a separate object from the one
        /// passed to the callback.
        /// </summary>
        public override ApiStructBase GetResponse()
        {
            return this.ParseResponse<MissionResultResponse>(this.json);
        }
        protected string requestPath = "mission/_mission_result";
        private MissionResult.DelegateMissionResult del_success;
    }
    public class MissionResultAPI : AppAPIRequest<MissionResultResponse>
    {
        public void Request(string session_id, string mission_action, int resultStatus)
        {
            base.Request<MissionResult>(new MissionResult(new MissionResultRequest(session_id, mission_action, resultStatus), new MissionResult.DelegateMissionResult(base.Success), new DelegateFailure(base.Failure), new DelegateTimeOut(base.TimeOut)));
        }
    }
}
