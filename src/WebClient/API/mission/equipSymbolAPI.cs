/*
 * Sends an equip-symbol call to mission/equip_symbol with a session and slot number and returns a
 * result code and coin count. equipSymbolAPI.Request builds the request, wraps it in an
 * equipSymbol job and submits it with its inherited Success, Failure and TimeOut handlers; the job
 * encrypts with the user's key and IV and parses the JSON reply.
 */
using WebClient.Struct;

namespace WebClient.API.mission
{
    public class equipSymbolRequest
    {
        public equipSymbolRequest(string session_id, int equip_place)
        {
            this.session_id = session_id;
            this.equip_place = equip_place;
        }

        public string session_id;

        public int equip_place;
    }
    public class equipSymbolResponse : ApiStructBase
    {
        public int result;

        public int coin;
    }
    public class equipSymbol : ApiRequestBase
    {
        public delegate void DelegateEquipSymbol(equipSymbolResponse res, ErrorClass error);
        /// <summary>
        /// equip_place is posted as given with no range check, and the key and IV come from the
        /// global user parameters when the job is built.
        /// </summary>
        public equipSymbol(equipSymbolRequest req, equipSymbol.DelegateEquipSymbol func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
        {
            this.param = base.GetJobParam;
            this.param.addPostParam("session_id", req.session_id);
            this.param.addPostParam("equip_place", req.equip_place);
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
        /// The callback receives the parsed response after update, together with the error held by
        /// the job.
        /// </summary>
        public override void Success(UnityEngine.WWW www_)
        {
            base.Success(www_);
            equipSymbolResponse equipSymbolResponse = this.ParseResponse<equipSymbolResponse>(this.json);
            equipSymbolResponse.update();
            this.del_success(equipSymbolResponse, this.error);
        }
        /// <summary>
        /// Reparses json, so each call yields a new object.
        /// </summary>
        public override ApiStructBase GetResponse()
        {
            return this.ParseResponse<equipSymbolResponse>(this.json);
        }
        protected string requestPath = "mission/equip_symbol";
        private equipSymbol.DelegateEquipSymbol del_success;
    }
    public class equipSymbolAPI : AppAPIRequest<equipSymbolResponse>
    {
        public void Request(string session_id, int equip_place)
        {
            base.Request<equipSymbol>(new equipSymbol(new equipSymbolRequest(session_id, equip_place), new equipSymbol.DelegateEquipSymbol(base.Success), new DelegateFailure(base.Failure), new DelegateTimeOut(base.TimeOut)));
        }
    }
}
