/*
 * Defines the recover-stamina call in three parts: a request holder, a response with item_list and
 * stamina_info, and a job that posts to user/recover_stamina. The job copies session_id and
 * stamina_type into post parameters and reads its encryption key and VI from the user's stored
 * parameters. When a reply arrives, Success parses the json into recoverStaminaResponse and calls
 * update() on it. It then passes the response and the inherited error value to the supplied
 * callback.
 */
using UnityEngine;
using System.Collections.Generic;
using WebClient.Struct;

namespace WebClient.API.user
{
    public class recoverStaminaRequest
    {
        public string session_id;
        public int stamina_type;
        public recoverStaminaRequest(string session_id, int stamina_type)
        {
            this.session_id = session_id;
            this.stamina_type = stamina_type;
        }
    }
    public class recoverStaminaResponse : ApiStructBase
    {
        public List<ItemInfo> item_list;
        public StaminaInfo stamina_info;
    }
    public class recoverStamina : ApiRequestBase
    {
        public delegate void DelegateRecoverStamina(recoverStaminaResponse res, ErrorClass error);
        DelegateRecoverStamina del_success;
        protected string requestPath = "user/recover_stamina";

        /**
        * @brief コンストラクタ
        */
        public recoverStamina (
            recoverStaminaRequest req,
            DelegateRecoverStamina func,
            DelegateFailure failure,
            DelegateTimeOut time_out
        ) : base(failure, time_out)
        {
            param = GetJobParam;
            param.addPostParam("session_id", req.session_id);
            param.addPostParam("stamina_type", req.stamina_type);
            // Key and VI are read once here, so the job uses whatever user_param held when it was
            // built.
            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
            del_success = func;
        }
        public override string Path { get { return requestPath; } }
        public override void Success (WWW www_)
        {
            base.Success(www_);
            // Parsing comes after base.Success, so the base handling of the reply always runs
            // first.
            recoverStaminaResponse response = ParseResponse<recoverStaminaResponse>(this.json);

            response.update();

            del_success(response, error);
        }
        public override ApiStructBase GetResponse()
        {
            // Parses this.json again and returns the new object; unlike Success, it does not call
            // update().
            return ParseResponse<recoverStaminaResponse>(this.json);
        }
    }
}
