/*
 * Fetches the active speedrun items from quest/get_active_speedrun_item, returned as a result code
 * and a list of SpeedrunActiveItem. getActiveSpeedrunItemAPI.Request builds a session-only
 * request, wraps it in a getActiveSpeedrunItem job and submits it with its inherited Success,
 * Failure and TimeOut handlers. The job encrypts with the current user's key and IV and parses the
 * JSON reply.
 */
using System.Collections.Generic;
using WebClient.Struct;

namespace WebClient.API.quest
{
    public class getActiveSpeedrunItemRequest
    {
        public getActiveSpeedrunItemRequest(string session_id)
        {
            this.session_id = session_id;
        }

        public string session_id;
    }
    public class getActiveSpeedrunItemResponse : ApiStructBase
    {
        public int result;

        public List<SpeedrunActiveItem> items;
    }
    public class getActiveSpeedrunItem : ApiRequestBase
    {
        public delegate void DelegateGetActiveSpeedrunItem(getActiveSpeedrunItemResponse res, ErrorClass error);
        /// <summary>
        /// Only session_id is posted; the key and IV are taken from GameSystem.instance during
        /// construction, so it must be set up first.
        /// </summary>
        public getActiveSpeedrunItem(getActiveSpeedrunItemRequest req, getActiveSpeedrunItem.DelegateGetActiveSpeedrunItem func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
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
        /// The parsed response is updated, then passed with the job's error to the callback, all
        /// after the base handler.
        /// </summary>
        public override void Success(UnityEngine.WWW www_)
        {
            base.Success(www_);
            getActiveSpeedrunItemResponse getActiveSpeedrunItemResponse = this.ParseResponse<getActiveSpeedrunItemResponse>(this.json);
            getActiveSpeedrunItemResponse.update();
            this.del_success(getActiveSpeedrunItemResponse, this.error);
        }
        /// <summary>
        /// Each call produces a new parse of json without update.
        /// </summary>
        public override ApiStructBase GetResponse()
        {
            return this.ParseResponse<getActiveSpeedrunItemResponse>(this.json);
        }
        protected string requestPath = "quest/get_active_speedrun_item";
        private getActiveSpeedrunItem.DelegateGetActiveSpeedrunItem del_success;
    }
    public class getActiveSpeedrunItemAPI : AppAPIRequest<getActiveSpeedrunItemResponse>
    {
        public void Request(string session_id)
        {
            base.Request<getActiveSpeedrunItem>(new getActiveSpeedrunItem(new getActiveSpeedrunItemRequest(session_id), new getActiveSpeedrunItem.DelegateGetActiveSpeedrunItem(base.Success), new DelegateFailure(base.Failure), new DelegateTimeOut(base.TimeOut)));
        }
    }
}
