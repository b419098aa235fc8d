/*
 * Starts a mission through mission/_mission_start and returns the floor data.
 * MissionStartAPI.Request builds a MissionStartRequest from the session, mission id, party number
 * and friend string, wraps it in a MissionStart job and submits it with its inherited Success,
 * Failure and TimeOut handlers. On success the job turns the JSON reply into a
 * MissionStartResponse holding one FloorData.
 */
using WebClient.Struct;

namespace WebClient.API.mission
{
    public class MissionStartRequest
    {
        /// <summary>
        /// friend_data is kept and later posted as a string exactly as passed.
        /// </summary>
        public MissionStartRequest(string session_id, int mission_id, int party, string friend_data)
        {
            this.session_id = session_id;
            this.mission_id = mission_id;
            this.party = party;
            this.friend_data = friend_data;
        }

        public string session_id;

        public int mission_id;

        public int party;

        public string friend_data;
    }
    public class MissionStartResponse : ApiStructBase
    {
        public FloorData floorData;
    }
    public class MissionStart : ApiRequestBase
    {
        public delegate void DelegateMissionStart(MissionStartResponse res, ErrorClass error);
        /// <summary>
        /// Adds four POST fields, then takes the encryption key and IV from the current user's
        /// parameters, so GameSystem.instance must be set up first.
        /// </summary>
        public MissionStart(MissionStartRequest req, MissionStart.DelegateMissionStart func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
        {
            this.param = base.GetJobParam;
            this.param.addPostParam("session_id", req.session_id);
            this.param.addPostParam("mission_id", req.mission_id);
            this.param.addPostParam("party", req.party);
            this.param.addPostParam("friend_data", req.friend_data);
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
        /// Runs the base handler, parses json, calls update, then gives the response and this.error
        /// to the stored callback.
        /// </summary>
        public override void Success(UnityEngine.WWW www_)
        {
            base.Success(www_);
            MissionStartResponse missionStartResponse = this.ParseResponse<MissionStartResponse>(this.json);
            missionStartResponse.update();
            this.del_success(missionStartResponse, this.error);
        }
        /// <summary>
        /// Builds a new response from json on each call, and update is not applied to it.
        /// </summary>
        public override ApiStructBase GetResponse()
        {
            return this.ParseResponse<MissionStartResponse>(this.json);
        }
        protected string requestPath = "mission/_mission_start";
        private MissionStart.DelegateMissionStart del_success;
    }
    public class MissionStartAPI : AppAPIRequest<MissionStartResponse>
    {
        public void Request(string session_id, int mission_id, int party, string friend_data)
        {
            base.Request<MissionStart>(new MissionStart(new MissionStartRequest(session_id, mission_id, party, friend_data), new MissionStart.DelegateMissionStart(base.Success), new DelegateFailure(base.Failure), new DelegateTimeOut(base.TimeOut)));
        }
    }
}
