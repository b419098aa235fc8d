/*
 * Fetches drop information for one mission from mission/get_drop_info. getDropInfoAPI.Request
 * builds a request from the session and mission id, wraps it in a getDropInfo job and submits it
 * with its inherited Success, Failure and TimeOut handlers. The job encrypts with the user's key
 * and IV and turns the JSON reply into a list of DropPieceInfo entries.
 */
using System.Collections.Generic;
using WebClient.Struct;

namespace WebClient.API.mission
{
    public class getDropInfoRequest
    {
        public getDropInfoRequest(string session_id, int mission_id)
        {
            this.session_id = session_id;
            this.mission_id = mission_id;
        }

        public string session_id;

        public int mission_id;
    }
    public class getDropInfoResponse : ApiStructBase
    {
        public List<DropPieceInfo> drop_info;
    }
    public class getDropInfo : ApiRequestBase
    {
        public delegate void DelegateGetDropInfo(getDropInfoResponse res, ErrorClass error);
        /// <summary>
        /// Posts session_id then mission_id; the mission id is sent as given without validation,
        /// and the key and IV are read from the global state at this point.
        /// </summary>
        public getDropInfo(getDropInfoRequest req, getDropInfo.DelegateGetDropInfo func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
        {
            this.param = base.GetJobParam;
            this.param.addPostParam("session_id", req.session_id);
            this.param.addPostParam("mission_id", req.mission_id);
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
        /// The parsed response is updated before it and this.error reach the callback.
        /// </summary>
        public override void Success(UnityEngine.WWW www_)
        {
            base.Success(www_);
            getDropInfoResponse getDropInfoResponse = this.ParseResponse<getDropInfoResponse>(this.json);
            getDropInfoResponse.update();
            this.del_success(getDropInfoResponse, this.error);
        }
        /// <summary>
        /// Parses json anew each time, without update.
        /// </summary>
        public override ApiStructBase GetResponse()
        {
            return this.ParseResponse<getDropInfoResponse>(this.json);
        }
        protected string requestPath = "mission/get_drop_info";
        private getDropInfo.DelegateGetDropInfo del_success;
    }
    public class getDropInfoAPI : AppAPIRequest<getDropInfoResponse>
    {
        public void Request(string session_id, int mission_id)
        {
            base.Request<getDropInfo>(new getDropInfo(new getDropInfoRequest(session_id, mission_id), new getDropInfo.DelegateGetDropInfo(base.Success), new DelegateFailure(base.Failure), new DelegateTimeOut(base.TimeOut)));
        }
    }
}
