/*
 * Fetches pre-game data from pregame/get_pregame_info: login bonus entries and ids, a view flag,
 * demo entries and a list of integers named unopened. getPregameInfoAPI.Request builds a
 * session-only request, wraps it in a getPregameInfo job and submits it with its inherited
 * Success, Failure and TimeOut handlers; the job encrypts with the user's key and IV and parses
 * the JSON reply.
 */
using System.Collections.Generic;
using WebClient.Struct;

namespace WebClient.API.pregame
{
    public class getPregameInfoRequest
    {
        public getPregameInfoRequest(string session_id)
        {
            this.session_id = session_id;
        }

        public string session_id;
    }
    public class getPregameInfoResponse : ApiStructBase
    {
        public List<LoginbonusData> loginbonus;

        public int login_bonus_id;

        public int comeback_login_bonus_id;

        public int login_bonus_view_flag;

        public List<DemoData> demo_list;

        public List<int> unopened;
    }
    public class getPregameInfo : ApiRequestBase
    {
        public delegate void DelegateGetPregameInfo(getPregameInfoResponse res, ErrorClass error);
        /// <summary>
        /// Only session_id is posted, and GameSystem.instance must hold the user parameters, as the
        /// key and IV are read here.
        /// </summary>
        public getPregameInfo(getPregameInfoRequest req, getPregameInfo.DelegateGetPregameInfo func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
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
        /// update runs on the parsed response before the callback gets it along with this.error.
        /// </summary>
        public override void Success(UnityEngine.WWW www_)
        {
            base.Success(www_);
            getPregameInfoResponse getPregameInfoResponse = this.ParseResponse<getPregameInfoResponse>(this.json);
            getPregameInfoResponse.update();
            this.del_success(getPregameInfoResponse, this.error);
        }
        /// <summary>
        /// Parses json again on each call and does not call update.
        /// </summary>
        public override ApiStructBase GetResponse()
        {
            return this.ParseResponse<getPregameInfoResponse>(this.json);
        }
        protected string requestPath = "pregame/get_pregame_info";
        private getPregameInfo.DelegateGetPregameInfo del_success;
    }
    public class getPregameInfoAPI : AppAPIRequest<getPregameInfoResponse>
    {
        public void Request(string session_id)
        {
            base.Request<getPregameInfo>(new getPregameInfo(new getPregameInfoRequest(session_id), new getPregameInfo.DelegateGetPregameInfo(base.Success), new DelegateFailure(base.Failure), new DelegateTimeOut(base.TimeOut)));
        }
    }
}
