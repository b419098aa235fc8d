/*
 * Two raid endpoints use the same request, response, ApiRequestBase and AppAPIRequest pattern as
 * the quest calls. Each sends only session_id, encrypted with the key and IV read from
 * GameSystem.instance when the request object is constructed. Success parses the inherited json
 * after base.Success, runs update and then calls the stored delegate with this.error. The boss
 * list reply declares only result, while the top data reply adds banner_info and adv_id.
 */
namespace WebClient.API.raid {
    /////////////////////////////////////////////////////////////////
    
    public class getRaidBossListRequest{
        public string session_id;

        public getRaidBossListRequest(string session_id){
            this.session_id = session_id;
        }
    }

    public class getRaidBossListResponse : WebClient.Struct.ApiStructBase {

        public int result;

    }

    public class getRaidBossList : ApiRequestBase {

        /// <summary>
        /// Path reads this field on each access, so it alone picks the endpoint.
        /// </summary>
        protected string requestPath = "raid/get_raid_boss_list";

        public override string Path { get { return requestPath; } }

        public delegate void DelegateGetRaidBossList(getRaidBossListResponse res, ErrorClass error);
        DelegateGetRaidBossList del_success;

        /// <summary>
        /// failure and time_out go to the base constructor; param is taken from GetJobParam before
        /// session_id is added.
        /// </summary>
        public getRaidBossList(getRaidBossListRequest req, DelegateGetRaidBossList func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out){
            this.param = GetJobParam;
            this.param.addPostParam("session_id", req.session_id);

            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

            this.del_success = func;
        }

        public override void Success(UnityEngine.WWW www_){
            base.Success(www_);
            // json is read only after base.Success has returned.
            getRaidBossListResponse res = ParseResponse<getRaidBossListResponse>(json);

            res.update();
            del_success(res,this.error);
        }

        /// <summary>
        /// Re-parses json on every call and skips update.
        /// </summary>
        public override WebClient.Struct.ApiStructBase GetResponse(){
            return ParseResponse<getRaidBossListResponse>(json);
        }
    }

    public class getRaidBossListAPI : AppAPIRequest<getRaidBossListResponse> {
        public getRaidBossListAPI(){}
        
        public void Request(string session_id){
            // Each call creates a new request object and binds this wrapper's Success, Failure and
            // TimeOut.
            base.Request<getRaidBossList>(new getRaidBossList(new getRaidBossListRequest(session_id), Success, Failure, TimeOut));
        }
    }
    
    /////////////////////////////////////////////////////////////////
    
    public class getRaidTopDataRequest{
        public string session_id;

        public getRaidTopDataRequest(string session_id){
            this.session_id = session_id;
        }
    }

    public class getRaidTopDataResponse : WebClient.Struct.ApiStructBase {

        public int result;
        public System.Collections.Generic.List<WebClient.Struct.BannerInfo> banner_info;
        public int adv_id;
    }

    public class getRaidTopData : ApiRequestBase {

        protected string requestPath = "raid/get_raid_top_data";

        public override string Path { get { return requestPath; } }

        public delegate void DelegateGetRaidTopData(getRaidTopDataResponse res, ErrorClass error);
        DelegateGetRaidTopData del_success;

        /// <summary>
        /// Same construction as getRaidBossList; only the path and the response type differ.
        /// </summary>
        public getRaidTopData(getRaidTopDataRequest req, DelegateGetRaidTopData func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out){
            this.param = GetJobParam;
            this.param.addPostParam("session_id", req.session_id);

            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

            this.del_success = func;
        }

        public override void Success(UnityEngine.WWW www_){
            base.Success(www_);
            getRaidTopDataResponse res = ParseResponse<getRaidTopDataResponse>(json);

            // update runs before the delegate sees banner_info and adv_id.
            res.update();
            del_success(res,this.error);
        }

        /// <summary>
        /// A fresh parse with no update.
        /// </summary>
        public override WebClient.Struct.ApiStructBase GetResponse(){
            return ParseResponse<getRaidTopDataResponse>(json);
        }
    }

    public class getRaidTopDataAPI : AppAPIRequest<getRaidTopDataResponse> {
        public getRaidTopDataAPI(){}
        
        public void Request(string session_id){
            base.Request<getRaidTopData>(new getRaidTopData(new getRaidTopDataRequest(session_id), Success, Failure, TimeOut));
        }
    }
}
