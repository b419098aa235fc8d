/*
 * Each server endpoint under quest/ gets the same group of types: a plain request holder, a
 * response type derived from ApiStructBase, an ApiRequestBase subclass that turns the request into
 * POST parameters and parses the reply, and an AppAPIRequest wrapper whose Request method builds
 * both and hands them on. Control runs from the wrapper's Request into the ApiRequestBase
 * constructor, which fills param. When a reply arrives it reaches Success, which parses the
 * inherited json, calls update on the result and then calls the stored success delegate. The
 * encryption key and IV come from the shared GameSystem.instance user parameters and are read when
 * each request object is constructed. The speedrun endpoints send and receive fields of the same
 * names, such as remain_hp, select_party_num, point and kizuna_gage.
 */
namespace WebClient.API.quest {
    /// <summary>
    /// Sends only session_id to quest/return_mission and reports the parsed returnMissionResponse
    /// through the delegate given at construction.
    /// </summary>
    public class returnMission : ApiRequestBase {
        /// <summary>
        /// Path reads this field on each access, so this field alone decides which endpoint this
        /// class calls.
        /// </summary>
        protected string requestPath = "quest/return_mission";

        public override string Path { get { return requestPath; } }

        /// <summary>
        /// The wrapper below binds its inherited Success to this type, which compiles only because
        /// that method takes a returnMissionResponse and an ErrorClass in this order.
        /// </summary>
        public delegate void DelegateReturnMission(returnMissionResponse res, ErrorClass error);
        /// <summary>
        /// Set once in the constructor and invoked in Success with no null check, so a null func
        /// surfaces only when a reply arrives.
        /// </summary>
        DelegateReturnMission del_success;

        /// <summary>
        /// failure and time_out go straight to the base constructor; this class handles only the
        /// success path itself.
        /// </summary>
        public returnMission(returnMissionRequest req, DelegateReturnMission func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out) {
            // param must be assigned from GetJobParam before the addPostParam calls, which all
            // write into it.
            this.param = GetJobParam;
            // The key string is the name the server receives; renaming the request field does not
            // change it, but editing this string does.
            this.param.addPostParam("session_id", req.session_id);

            // Key and IV are read here, at construction, so the values in user_param at this
            // moment are the ones assigned to the request.
            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

            this.del_success = func;
        }

        public override void Success(UnityEngine.WWW www_) {
            // base.Success runs first, and json and this.error are read only after it returns, so
            // anything it sets in them is seen by the parse and the callback.
            base.Success(www_);
            returnMissionResponse res = ParseResponse<returnMissionResponse>(json);

            // update runs before the callback, so the callback always sees the response after this
            // step; GetResponse does not call it.
            res.update();
            // this.error is passed together with the response, so the callback gets both arguments
            // even on this success path.
            del_success(res, this.error);
        }

        /// <summary>
        /// Parses json again on every call and returns a new object without running update, unlike
        /// Success.
        /// </summary>
        public override WebClient.Struct.ApiStructBase GetResponse() {
            return ParseResponse<returnMissionResponse>(json);
        }
    }

    /// <summary>
    /// Typed entry point for callers: one Request call builds the request holder and the
    /// returnMission object and passes them to AppAPIRequest.Request.
    /// </summary>
    public class returnMissionAPI : AppAPIRequest<returnMissionResponse> {
        public returnMissionAPI() { }

        /// <summary>
        /// Each call creates a new returnMission; the wrapper's inherited Success, Failure and
        /// TimeOut become its three delegates.
        /// </summary>
        public void Request(string session_id) {
            base.Request<returnMission>(new returnMission(new
                returnMissionRequest(session_id), Success, Failure, TimeOut));
        }
    }

    /////////////////////////////////////////////////////////////////
    
    public class returnSpeedrunRequest {
        /// <summary>
        /// The only value this endpoint sends.
        /// </summary>
        public string session_id;

        public returnSpeedrunRequest(string session_id){
            this.session_id = session_id;
        }
    }

    /// <summary>
    /// Reply of quest/return_speedrun. Several fields share names with updateSpeedrunRequest but
    /// differ in type: kizuna_gage comes back as a List&lt;int&gt; while updateSpeedrun sends it as
    /// one string; remain_hp is a string in both.
    /// </summary>
    public class returnSpeedrunResponse : WebClient.Struct.ApiStructBase {

        /// <summary>
        /// Same FloorData type that startSpeedrunResponse returns, there under the name floorData.
        /// </summary>
        public WebClient.Struct.FloorData resume_floor;
        public string remain_hp;
        public int select_party_num;
        public int point;
        public string cleared_floor;
        public System.Collections.Generic.List<int> kizuna_gage;
        public int result;
        public System.Collections.Generic.List<WebClient.Struct.ItemInfo> item_list;
        public int floor_point;
    }

    /// <summary>
    /// Same pattern as returnMission against quest/return_speedrun: session_id is the only post
    /// parameter, and Success parses, runs update, then calls the delegate.
    /// </summary>
    public class returnSpeedrun : ApiRequestBase {
        protected string requestPath = "quest/return_speedrun";

        public override string Path { get { return requestPath; } }

        public delegate void DelegateReturnSpeedrun(returnSpeedrunResponse res, ErrorClass error);
        DelegateReturnSpeedrun del_success;

        /// <summary>
        /// failure and time_out are handed to the base class; only func is stored here.
        /// </summary>
        public returnSpeedrun(returnSpeedrunRequest req, DelegateReturnSpeedrun func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out){
            this.param = GetJobParam;
            this.param.addPostParam("session_id",req.session_id);

            // Taken from the shared user parameters at construction, exactly as for every other
            // request in this file.
            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

            this.del_success = func;
        }

        public override void Success(UnityEngine.WWW www_){
            base.Success(www_);
            // The inherited json is parsed after base.Success has returned.
            returnSpeedrunResponse res = ParseResponse<returnSpeedrunResponse>(json);

            res.update();
            del_success(res,this.error);
        }

        /// <summary>
        /// Re-parses json into a fresh returnSpeedrunResponse without calling update.
        /// </summary>
        public override WebClient.Struct.ApiStructBase GetResponse(){
            return ParseResponse<returnSpeedrunResponse>(json);
        }
    }

    public class returnSpeedrunAPI : AppAPIRequest<returnSpeedrunResponse> {
        public returnSpeedrunAPI() { }

        /// <summary>
        /// Builds a new returnSpeedrunRequest and returnSpeedrun on each call and binds this
        /// wrapper's handlers as the delegates.
        /// </summary>
        public void Request(string session_id) {
            base.Request<returnSpeedrun>(new returnSpeedrun(new returnSpeedrunRequest(
                session_id), Success, Failure, TimeOut));
        }
    }
    
    /////////////////////////////////////////////////////////////////

    public class setPartyRequest {
        public string session_id;
        public int mission_id;
        public long party1_cos;
        public long party1_weapon;
        public long party2_cos;
        public long party2_weapon;
        public long party3_cos;
        public long party3_weapon;
        public long party4_cos;
        public long party4_weapon;
        public int preset_num;
        public string party_name;
        public int summon_id;

        /// <summary>
        /// Arguments are positional, and eight of them are long values in a row, so a swapped cos
        /// and weapon id still compiles; setPartyAPI.Request passes them in this same order.
        /// </summary>
        public setPartyRequest(string session_id, int mission_id, long party1_cos, long party1_weapon, long party2_cos, long party2_weapon, long party3_cos, long party3_weapon, long party4_cos, long party4_weapon, int preset_num, string party_name, int summon_id){
            this.session_id = session_id;
            this.mission_id = mission_id;
            this.party1_cos = party1_cos;
            this.party1_weapon = party1_weapon;
            this.party2_cos = party2_cos;
            this.party2_weapon = party2_weapon;
            this.party3_cos = party3_cos;
            this.party3_weapon = party3_weapon;
            this.party4_cos = party4_cos;
            this.party4_weapon = party4_weapon;
            this.preset_num = preset_num;
            this.party_name = party_name;
            this.summon_id = summon_id;
        }
    }

    /// <summary>
    /// Reply of quest/set_party; only result is declared.
    /// </summary>
    public class setPartyResponse : WebClient.Struct.ApiStructBase {

        public int result;
    }

    public class setParty : ApiRequestBase {
        protected string requestPath = "quest/set_party";

        public override string Path { get { return requestPath; } }

        public delegate void DelegateSetParty(setPartyResponse res, ErrorClass error);
        DelegateSetParty del_success;

        /// <summary>
        /// Posts all thirteen request fields; each key string matches its field name one for one.
        /// </summary>
        public setParty(setPartyRequest req, DelegateSetParty func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out) {
            this.param = GetJobParam;
            this.param.addPostParam("session_id", req.session_id);
            // mission_id is an int, while the cos and weapon ids below are long; each value goes
            // to addPostParam with its own type.
            this.param.addPostParam("mission_id", req.mission_id);
            this.param.addPostParam("party1_cos", req.party1_cos);
            this.param.addPostParam("party1_weapon", req.party1_weapon);
            this.param.addPostParam("party2_cos", req.party2_cos);
            this.param.addPostParam("party2_weapon", req.party2_weapon);
            this.param.addPostParam("party3_cos", req.party3_cos);
            this.param.addPostParam("party3_weapon", req.party3_weapon);
            this.param.addPostParam("party4_cos", req.party4_cos);
            this.param.addPostParam("party4_weapon", req.party4_weapon);
            this.param.addPostParam("preset_num", req.preset_num);
            // party_name is added before summon_id here, whereas setPartySpeedrun adds party_name
            // last.
            this.param.addPostParam("party_name", req.party_name);
            this.param.addPostParam("summon_id", req.summon_id);

            // Read at construction from the shared user parameters, as in the other requests.
            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

            this.del_success = func;
        }

        public override void Success(UnityEngine.WWW www_) {
            base.Success(www_);
            // Parsed only after base.Success has run.
            setPartyResponse res = ParseResponse<setPartyResponse>(json);

            // update runs before the success delegate sees the result.
            res.update();
            del_success(res, this.error);
        }

        /// <summary>
        /// Fresh parse of json on each call, with no update.
        /// </summary>
        public override WebClient.Struct.ApiStructBase GetResponse() {
            return ParseResponse<setPartyResponse>(json);
        }
    }

    public class setPartyAPI : AppAPIRequest<setPartyResponse> {
        public setPartyAPI() { }

        /// <summary>
        /// Thirteen parameters forwarded by position to setPartyRequest in the same order as its
        /// constructor.
        /// </summary>
        public void Request(string session_id, int mission_id, long party1_cos, long party1_weapon, long party2_cos, long party2_weapon, long party3_cos, long party3_weapon, long party4_cos, long party4_weapon, int preset_num, string party_name, int summon_id) {
            base.Request<setParty>(new setParty(new
                setPartyRequest(session_id,mission_id,party1_cos,party1_weapon,party2_cos,party2_weapon,party3_cos,party3_weapon,party4_cos,party4_weapon,preset_num,party_name,summon_id), Success, Failure, TimeOut));
        }
    }
    
    /////////////////////////////////////////////////////////////////

    public class setPartySpeedrunRequest {
        public string session_id;
        /// <summary>
        /// Names run partyN_M_cos and partyN_M_weapon for N from 1 to 3 and M from 1 to 4, giving
        /// 24 long ids in all, a cos and a weapon for each slot.
        /// </summary>
        public long party1_1_cos;
        public long party1_1_weapon;
        public long party1_2_cos;
        public long party1_2_weapon;
        public long party1_3_cos;
        public long party1_3_weapon;
        public long party1_4_cos;
        public long party1_4_weapon;
        public long party2_1_cos;
        public long party2_1_weapon;
        public long party2_2_cos;
        public long party2_2_weapon;
        public long party2_3_cos;
        public long party2_3_weapon;
        public long party2_4_cos;
        public long party2_4_weapon;
        public long party3_1_cos;
        public long party3_1_weapon;
        public long party3_2_cos;
        public long party3_2_weapon;
        public long party3_3_cos;
        public long party3_3_weapon;
        public long party3_4_cos;
        public long party3_4_weapon;
        /// <summary>
        /// One preset_num covers all three parties.
        /// </summary>
        public int preset_num;
        /// <summary>
        /// One summon id per party, three in all, unlike setParty's single summon_id.
        /// </summary>
        public int party1_summon_id;
        public int party2_summon_id;
        public int party3_summon_id;
        public string party_name;

        /// <summary>
        /// Thirty positional parameters, 24 of them consecutive longs; a slip in order compiles
        /// silently and sends the ids under the wrong keys.
        /// </summary>
        public setPartySpeedrunRequest(string session_id, long party1_1_cos, long party1_1_weapon, long party1_2_cos, long party1_2_weapon, long party1_3_cos, long party1_3_weapon, long party1_4_cos, long party1_4_weapon, long party2_1_cos, long party2_1_weapon, long party2_2_cos, long party2_2_weapon, long party2_3_cos, long party2_3_weapon, long party2_4_cos, long party2_4_weapon, long party3_1_cos, long party3_1_weapon, long party3_2_cos, long party3_2_weapon, long party3_3_cos, long party3_3_weapon, long party3_4_cos, long party3_4_weapon, int preset_num, int party1_summon_id, int party2_summon_id, int party3_summon_id, string party_name){
            this.session_id = session_id;
            this.party1_1_cos = party1_1_cos;
            this.party1_1_weapon = party1_1_weapon;
            this.party1_2_cos = party1_2_cos;
            this.party1_2_weapon = party1_2_weapon;
            this.party1_3_cos = party1_3_cos;
            this.party1_3_weapon = party1_3_weapon;
            this.party1_4_cos = party1_4_cos;
            this.party1_4_weapon = party1_4_weapon;
            this.party2_1_cos = party2_1_cos;
            this.party2_1_weapon = party2_1_weapon;
            this.party2_2_cos = party2_2_cos;
            this.party2_2_weapon = party2_2_weapon;
            this.party2_3_cos = party2_3_cos;
            this.party2_3_weapon = party2_3_weapon;
            this.party2_4_cos = party2_4_cos;
            this.party2_4_weapon = party2_4_weapon;
            this.party3_1_cos = party3_1_cos;
            this.party3_1_weapon = party3_1_weapon;
            this.party3_2_cos = party3_2_cos;
            this.party3_2_weapon = party3_2_weapon;
            this.party3_3_cos = party3_3_cos;
            this.party3_3_weapon = party3_3_weapon;
            this.party3_4_cos = party3_4_cos;
            this.party3_4_weapon = party3_4_weapon;
            this.preset_num = preset_num;
            this.party1_summon_id = party1_summon_id;
            this.party2_summon_id = party2_summon_id;
            this.party3_summon_id = party3_summon_id;
            this.party_name = party_name;
        }
    }

    /// <summary>
    /// Reply of quest/set_party_speedrun; only result is declared.
    /// </summary>
    public class setPartySpeedrunResponse : WebClient.Struct.ApiStructBase {

        public int result;
    }

    public class setPartySpeedrun : ApiRequestBase {
        protected string requestPath = "quest/set_party_speedrun";

        public override string Path { get { return requestPath; } }

        public delegate void DelegateSetPartySpeedrun(setPartySpeedrunResponse res, ErrorClass error);
        DelegateSetPartySpeedrun del_success;

        /// <summary>
        /// Posts all thirty fields in field order, each under a key equal to its field name.
        /// </summary>
        public setPartySpeedrun(setPartySpeedrunRequest req, DelegateSetPartySpeedrun func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out) {
            this.param = GetJobParam;
            this.param.addPostParam("session_id", req.session_id);
            this.param.addPostParam("party1_1_cos", req.party1_1_cos);
            this.param.addPostParam("party1_1_weapon", req.party1_1_weapon);
            this.param.addPostParam("party1_2_cos", req.party1_2_cos);
            this.param.addPostParam("party1_2_weapon", req.party1_2_weapon);
            this.param.addPostParam("party1_3_cos", req.party1_3_cos);
            this.param.addPostParam("party1_3_weapon", req.party1_3_weapon);
            this.param.addPostParam("party1_4_cos", req.party1_4_cos);
            this.param.addPostParam("party1_4_weapon", req.party1_4_weapon);
            this.param.addPostParam("party2_1_cos", req.party2_1_cos);
            this.param.addPostParam("party2_1_weapon", req.party2_1_weapon);
            this.param.addPostParam("party2_2_cos", req.party2_2_cos);
            this.param.addPostParam("party2_2_weapon", req.party2_2_weapon);
            this.param.addPostParam("party2_3_cos", req.party2_3_cos);
            this.param.addPostParam("party2_3_weapon", req.party2_3_weapon);
            this.param.addPostParam("party2_4_cos", req.party2_4_cos);
            this.param.addPostParam("party2_4_weapon", req.party2_4_weapon);
            this.param.addPostParam("party3_1_cos", req.party3_1_cos);
            this.param.addPostParam("party3_1_weapon", req.party3_1_weapon);
            this.param.addPostParam("party3_2_cos", req.party3_2_cos);
            this.param.addPostParam("party3_2_weapon", req.party3_2_weapon);
            this.param.addPostParam("party3_3_cos", req.party3_3_cos);
            this.param.addPostParam("party3_3_weapon", req.party3_3_weapon);
            this.param.addPostParam("party3_4_cos", req.party3_4_cos);
            this.param.addPostParam("party3_4_weapon", req.party3_4_weapon);
            // preset_num and the three summon ids follow the 24 slot ids.
            this.param.addPostParam("preset_num", req.preset_num);
            this.param.addPostParam("party1_summon_id", req.party1_summon_id);
            this.param.addPostParam("party2_summon_id", req.party2_summon_id);
            this.param.addPostParam("party3_summon_id", req.party3_summon_id);
            // party_name is the last post parameter.
            this.param.addPostParam("party_name", req.party_name);

            // Read from the shared user parameters at construction.
            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

            this.del_success = func;
        }

        public override void Success(UnityEngine.WWW www_) {
            base.Success(www_);
            // Parsed after base.Success, then updated, then passed to the delegate with
            // this.error.
            setPartySpeedrunResponse res = ParseResponse<setPartySpeedrunResponse>(json);

            res.update();
            del_success(res, this.error);
        }

        /// <summary>
        /// Returns a new parse of json on each call, without update.
        /// </summary>
        public override WebClient.Struct.ApiStructBase GetResponse() {
            return ParseResponse<setPartySpeedrunResponse>(json);
        }
    }

    public class setPartySpeedrunAPI : AppAPIRequest<setPartySpeedrunResponse> {
        public setPartySpeedrunAPI() { }

        public void Request(string session_id, long party1_1_cos, long party1_1_weapon, long party1_2_cos, long party1_2_weapon, long party1_3_cos, long party1_3_weapon, long party1_4_cos, long party1_4_weapon, long party2_1_cos, long party2_1_weapon, long party2_2_cos, long party2_2_weapon, long party2_3_cos, long party2_3_weapon, long party2_4_cos, long party2_4_weapon, long party3_1_cos, long party3_1_weapon, long party3_2_cos, long party3_2_weapon, long party3_3_cos, long party3_3_weapon, long party3_4_cos, long party3_4_weapon, int preset_num, int party1_summon_id, int party2_summon_id, int party3_summon_id, string party_name) {
            // Passed by position into setPartySpeedrunRequest; for example, writing
            // party1_2_weapon before party1_2_cos still compiles and sends the two ids swapped.
            base.Request<setPartySpeedrun>(new setPartySpeedrun(new
                setPartySpeedrunRequest(
                session_id,
                party1_1_cos,
                party1_1_weapon,
                party1_2_cos,
                party1_2_weapon,
                party1_3_cos,
                party1_3_weapon,
                party1_4_cos,
                party1_4_weapon,
                party2_1_cos,
                party2_1_weapon,
                party2_2_cos,
                party2_2_weapon,
                party2_3_cos,
                party2_3_weapon,
                party2_4_cos,
                party2_4_weapon,
                party3_1_cos,
                party3_1_weapon,
                party3_2_cos,
                party3_2_weapon,
                party3_3_cos,
                party3_3_weapon,
                party3_4_cos,
                party3_4_weapon,
                preset_num,
                party1_summon_id,
                party2_summon_id,
                party3_summon_id,
                party_name),
                Success, Failure, TimeOut));
        }
    }

    /////////////////////////////////////////////////////////////////
        
    public class speedRunResultRequest{
        public string session_id;
        /// <summary>
        /// Sent as a string, unlike the int status beside it.
        /// </summary>
        public string mission_action;
        /// <summary>
        /// Sent under the exact key resultStatus, in camel case unlike the other keys in this file;
        /// speedrunRetire posts the same key.
        /// </summary>
        public int resultStatus;

        public speedRunResultRequest(string session_id, string mission_action, int resultStatus){
            this.session_id = session_id;
            this.mission_action = mission_action;
            this.resultStatus = resultStatus;
        }
    }

    /// <summary>
    /// Reply of quest/speed_run_result; next_floor also appears in startSpeedrunResponse.
    /// </summary>
    public class speedRunResultResponse : WebClient.Struct.ApiStructBase {

        public int result;
        public int point;
        public int next_floor;
        public int exp;
        public int rank_up;
        public int total_exp;
        /// <summary>
        /// Same ItemInfo list type as in returnSpeedrunResponse and questSpeedrunComeBackResponse.
        /// </summary>
        public System.Collections.Generic.List<WebClient.Struct.ItemInfo> item_list;
        /// <summary>
        /// Three separate bonus fields returned as ints next to point and exp.
        /// </summary>
        public int speed_bonus;
        public int chain_bonus;
        public int damage_bonus;
    }

    public class speedRunResult : ApiRequestBase {
        protected string requestPath = "quest/speed_run_result";

        public override string Path { get { return requestPath; } }

        public delegate void DelegateSpeedRunResult(speedRunResultResponse res, ErrorClass error);
        DelegateSpeedRunResult del_success;

        /// <summary>
        /// Posts session_id, mission_action and resultStatus, then reads the key and IV.
        /// </summary>
        public speedRunResult(speedRunResultRequest req, DelegateSpeedRunResult func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out){
            this.param = GetJobParam;
            this.param.addPostParam("session_id", req.session_id);
            this.param.addPostParam("mission_action", req.mission_action);
            this.param.addPostParam("resultStatus", req.resultStatus);

            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

            this.del_success = func;
        }

        public override void Success(UnityEngine.WWW www_){
            base.Success(www_);
            // The inherited json is parsed after base.Success has returned.
            speedRunResultResponse res = ParseResponse<speedRunResultResponse>(json);

            // update runs before the callback receives the response.
            res.update();
            del_success(res,this.error);
        }

        /// <summary>
        /// Re-parses json on each call, without update.
        /// </summary>
        public override WebClient.Struct.ApiStructBase GetResponse(){
            return ParseResponse<speedRunResultResponse>(json);
        }
    }

    public class speedRunResultAPI : AppAPIRequest<speedRunResultResponse> {
        public speedRunResultAPI(){}
        
        /// <summary>
        /// Forwards its three arguments in order into a new speedRunResultRequest and request
        /// object.
        /// </summary>
        public void Request(string session_id, string mission_action,int resultStatus){
            base.Request<speedRunResult>(new speedRunResult(new speedRunResultRequest(session_id, mission_action, resultStatus), Success, Failure, TimeOut));
        }
    }
    
    /////////////////////////////////////////////////////////////////
    
    public class questSpeedrunComeBackRequest{
        /// <summary>
        /// The only value this endpoint sends.
        /// </summary>
        public string session_id;

        public questSpeedrunComeBackRequest(string session_id){
            this.session_id = session_id;
        }
    }

    /// <summary>
    /// Reply of quest/quest_speedrun_come_back: result, point, still, item and an ItemInfo list.
    /// </summary>
    public class questSpeedrunComeBackResponse : WebClient.Struct.ApiStructBase{

        public int result;
        public int point;
        public int still;
        public int item;
        public System.Collections.Generic.List<WebClient.Struct.ItemInfo> item_list;
    }

    /// <summary>
    /// Same pattern as returnSpeedrun against quest/quest_speedrun_come_back: only session_id is
    /// posted.
    /// </summary>
    public class questSpeedrunComeBack : ApiRequestBase{
        protected string requestPath = "quest/quest_speedrun_come_back";

        public override string Path { get { return requestPath; } }

        public delegate void DelegateQuestSpeedrunComeBack(questSpeedrunComeBackResponse res, ErrorClass error);
        DelegateQuestSpeedrunComeBack del_success;

        /// <summary>
        /// failure and time_out go to the base constructor; only func is kept.
        /// </summary>
        public questSpeedrunComeBack(questSpeedrunComeBackRequest req, DelegateQuestSpeedrunComeBack func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out){
            this.param = GetJobParam;
            this.param.addPostParam("session_id",req.session_id);

            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

            this.del_success = func;
        }

        public override void Success(UnityEngine.WWW www_){
            base.Success(www_);
            // Parsed only after base.Success has run.
            questSpeedrunComeBackResponse res = ParseResponse<questSpeedrunComeBackResponse>(json);

            res.update();
            del_success(res,this.error);
        }

        /// <summary>
        /// Fresh parse with no update.
        /// </summary>
        public override WebClient.Struct.ApiStructBase GetResponse(){
            return ParseResponse<questSpeedrunComeBackResponse>(json);
        }
    }

    public class questSpeedrunComeBackAPI : AppAPIRequest<questSpeedrunComeBackResponse> {
        public questSpeedrunComeBackAPI() { }

        /// <summary>
        /// A new request object on each call, with this wrapper's handlers as its delegates.
        /// </summary>
        public void Request(string session_id) {
            base.Request<questSpeedrunComeBack>(new questSpeedrunComeBack(new
                questSpeedrunComeBackRequest(session_id), Success, Failure, TimeOut));
        }
    }
    
    /////////////////////////////////////////////////////////////////
    
    public class speedrunRetireRequest{
        public string session_id;
        /// <summary>
        /// Posted under the same camel-case key resultStatus as in speedRunResult.
        /// </summary>
        public int resultStatus;

        public speedrunRetireRequest(string session_id, int resultStatus){
            this.session_id = session_id;
            this.resultStatus = resultStatus;
        }
    }

    /// <summary>
    /// Reply of quest/speedrun_retire; banner is a single string.
    /// </summary>
    public class speedrunRetireResponse : WebClient.Struct.ApiStructBase {

        public int result;
        public int point;
        public string banner;
    }

    public class speedrunRetire : ApiRequestBase {
        protected string requestPath = "quest/speedrun_retire";

        public override string Path { get { return requestPath; } }

        public delegate void DelegateSpeedrunRetire(speedrunRetireResponse res, ErrorClass error);
        DelegateSpeedrunRetire del_success;

        /// <summary>
        /// Posts session_id and resultStatus, then reads the key and IV from the shared user
        /// parameters.
        /// </summary>
        public speedrunRetire(speedrunRetireRequest req, DelegateSpeedrunRetire func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out){
            this.param = GetJobParam;
            this.param.addPostParam("session_id", req.session_id);
            this.param.addPostParam("resultStatus", req.resultStatus);

            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

            this.del_success = func;
        }

        public override void Success(UnityEngine.WWW www_){
            base.Success(www_);
            // Parsed after base.Success, then updated, then handed to the delegate with
            // this.error.
            speedrunRetireResponse res = ParseResponse<speedrunRetireResponse>(json);

            res.update();
            del_success(res,this.error);
        }

        /// <summary>
        /// Re-parses json without update.
        /// </summary>
        public override WebClient.Struct.ApiStructBase GetResponse(){
            return ParseResponse<speedrunRetireResponse>(json);
        }
    }

    public class speedrunRetireAPI : AppAPIRequest<speedrunRetireResponse> {
        public speedrunRetireAPI(){}
        
        /// <summary>
        /// Forwards both arguments in order into a new speedrunRetireRequest.
        /// </summary>
        public void Request(string session_id, int resultStatus){
            base.Request<speedrunRetire>(new speedrunRetire(new speedrunRetireRequest(session_id,resultStatus), Success, Failure, TimeOut));
        }
    }

    /////////////////////////////////////////////////////////////////
    
    public class startSpeedrunRequest{
        public string session_id;
        /// <summary>
        /// The only endpoint of the speedrun group in this file that sends a mission_id.
        /// </summary>
        public int mission_id;

        public startSpeedrunRequest(string session_id, int mission_id){
            this.session_id = session_id;
            this.mission_id = mission_id;
        }
    }

    public class startSpeedrunResponse : WebClient.Struct.ApiStructBase {

        /// <summary>
        /// FloorData here is named floorData, while returnSpeedrunResponse names the same type
        /// resume_floor.
        /// </summary>
        public WebClient.Struct.FloorData floorData;
        public int next_floor;
        public int point;
    }

    public class startSpeedrun : ApiRequestBase {
        protected string requestPath = "quest/start_speedrun";

        public override string Path { get { return requestPath; } }

        public delegate void DelegateStartSpeedrun(startSpeedrunResponse res, ErrorClass error);
        DelegateStartSpeedrun del_success;

        /// <summary>
        /// Posts session_id and mission_id, then reads the key and IV at construction.
        /// </summary>
        public startSpeedrun(startSpeedrunRequest req, DelegateStartSpeedrun func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out){
            this.param = GetJobParam;
            this.param.addPostParam("session_id", req.session_id);
            this.param.addPostParam("mission_id", req.mission_id);

            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

            this.del_success = func;
        }

        public override void Success(UnityEngine.WWW www_){
            base.Success(www_);
            // Parsed after base.Success has returned.
            startSpeedrunResponse res = ParseResponse<startSpeedrunResponse>(json);

            res.update();
            del_success(res,this.error);
        }

        /// <summary>
        /// Fresh parse of json on each call, without update.
        /// </summary>
        public override WebClient.Struct.ApiStructBase GetResponse(){
            return ParseResponse<startSpeedrunResponse>(json);
        }
    }

    public class startSpeedrunAPI : AppAPIRequest<startSpeedrunResponse> {
        public startSpeedrunAPI(){}
        
        /// <summary>
        /// Each call builds a new startSpeedrunRequest and startSpeedrun.
        /// </summary>
        public void Request(string session_id, int mission_id){
            base.Request<startSpeedrun>(new startSpeedrun(new startSpeedrunRequest(session_id,mission_id), Success, Failure, TimeOut));
        }
    }

    /////////////////////////////////////////////////////////////////
    
    public class updateSpeedrunRequest{
        public string session_id;
        /// <summary>
        /// Sent as a string, matching the string remain_hp in returnSpeedrunResponse.
        /// </summary>
        public string remain_hp;
        public int select_party_num;
        public int point;
        /// <summary>
        /// A single string here, while returnSpeedrunResponse returns kizuna_gage as a
        /// List&lt;int&gt;; the caller supplies it already in string form.
        /// </summary>
        public string kizuna_gage;

        public updateSpeedrunRequest(string session_id, string remain_hp, int select_party_num, int point, string kizuna_gage){
            this.session_id = session_id;
            this.remain_hp = remain_hp;
            this.select_party_num = select_party_num;
            this.point = point;
            this.kizuna_gage = kizuna_gage;
        }
    }

    public class updateSpeedrunResponse : WebClient.Struct.ApiStructBase {

        public int result;
    }

    public class updateSpeedrun : ApiRequestBase {
        protected string requestPath = "quest/update_speedrun";

        public override string Path { get { return requestPath; } }

        public delegate void DelegateUpdateSpeedrun(updateSpeedrunResponse res, ErrorClass error);
        DelegateUpdateSpeedrun del_success;

        /// <summary>
        /// Posts the five request fields in field order, each under a key equal to its name.
        /// </summary>
        public updateSpeedrun(updateSpeedrunRequest req, DelegateUpdateSpeedrun func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out){
            this.param = GetJobParam;
            this.param.addPostParam("session_id", req.session_id);
            this.param.addPostParam("remain_hp", req.remain_hp);
            this.param.addPostParam("select_party_num", req.select_party_num);
            this.param.addPostParam("point", req.point);
            this.param.addPostParam("kizuna_gage", req.kizuna_gage);

            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

            this.del_success = func;
        }

        public override void Success(UnityEngine.WWW www_){
            base.Success(www_);
            // Parsed after base.Success, then updated before the delegate runs.
            updateSpeedrunResponse res = ParseResponse<updateSpeedrunResponse>(json);

            res.update();
            del_success(res,this.error);
        }

        /// <summary>
        /// Re-parses json with no update.
        /// </summary>
        public override WebClient.Struct.ApiStructBase GetResponse(){
            return ParseResponse<updateSpeedrunResponse>(json);
        }
    }

    public class updateSpeedrunAPI : AppAPIRequest<updateSpeedrunResponse> {
        public updateSpeedrunAPI(){}
        
        /// <summary>
        /// Five arguments forwarded by position; remain_hp and kizuna_gage are both strings, so
        /// swapping them compiles.
        /// </summary>
        public void Request(string session_id, string remain_hp, int select_party_num, int point, string kizuna_gage){
            base.Request<updateSpeedrun>(new updateSpeedrun(new updateSpeedrunRequest(session_id,remain_hp,select_party_num,point,kizuna_gage), Success, Failure, TimeOut));
        }
    }

}
