/*
 * Fetches party units from mission/get_party. getPartyAPI.Request builds a getPartyRequest, the
 * session-only holder in the same namespace, wraps it in a getParty job and submits it with its
 * inherited Success, Failure and TimeOut handlers; the job encrypts with the user's key and IV and
 * parses the reply into a list of PartyUnitData.
 */
using System.Collections.Generic;
using WebClient.Struct;

namespace WebClient.API.mission
{
    public class getPartyResponse : ApiStructBase
    {
        public List<PartyUnitData> party_unit;
    }
    public class getParty : ApiRequestBase
    {
        public delegate void DelegateGetParty(getPartyResponse res, ErrorClass error);
        /// <summary>
        /// Reads the key and IV from GameSystem.instance when constructed, so that object must
        /// already exist.
        /// </summary>
        public getParty(getPartyRequest req, getParty.DelegateGetParty func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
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
        /// The parse, update and callback all follow the base handler.
        /// </summary>
        public override void Success(UnityEngine.WWW www_)
        {
            base.Success(www_);
            getPartyResponse getPartyResponse = this.ParseResponse<getPartyResponse>(this.json);
            getPartyResponse.update();
            this.del_success(getPartyResponse, this.error);
        }
        /// <summary>
        /// Reparses json on each call without update.
        /// </summary>
        public override ApiStructBase GetResponse()
        {
            return this.ParseResponse<getPartyResponse>(this.json);
        }
        protected string requestPath = "mission/get_party";
        private getParty.DelegateGetParty del_success;
    }
    public class getPartyAPI : AppAPIRequest<getPartyResponse>
    {
        public void Request(string session_id)
        {
            base.Request<getParty>(new getParty(new getPartyRequest(session_id), new getParty.DelegateGetParty(base.Success), new DelegateFailure(base.Failure), new DelegateTimeOut(base.TimeOut)));
        }
    }
}
