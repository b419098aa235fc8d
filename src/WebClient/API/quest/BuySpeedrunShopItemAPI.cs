/*
 * Buys one speedrun shop item through quest/buy_speedrun_shop_item and returns a result code.
 * buySpeedrunShopItemAPI.Request builds a request from the session and item id, wraps it in a
 * buySpeedrunShopItem job and submits it with its inherited Success, Failure and TimeOut handlers.
 * The job encrypts with the current user's key and IV and parses the JSON reply.
 */
using WebClient.Struct;

namespace WebClient.API.quest
{
    public class buySpeedrunShopItemRequest
    {
        /// <summary>
        /// Stores both values as passed; item_id is not range-checked.
        /// </summary>
        public buySpeedrunShopItemRequest(string session_id, int item_id)
        {
            this.session_id = session_id;
            this.item_id = item_id;
        }

        public string session_id;

        public int item_id;
    }
    public class buySpeedrunShopItemResponse : ApiStructBase
    {
        public int result;
    }
    public class buySpeedrunShopItem : ApiRequestBase
    {
        public delegate void DelegateBuySpeedrunShopItem(buySpeedrunShopItemResponse res, ErrorClass error);
        /// <summary>
        /// Posts session_id then item_id, and reads the key and IV from GameSystem.instance, which
        /// must be initialised before construction.
        /// </summary>
        public buySpeedrunShopItem(buySpeedrunShopItemRequest req, buySpeedrunShopItem.DelegateBuySpeedrunShopItem func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
        {
            this.param = base.GetJobParam;
            this.param.addPostParam("session_id", req.session_id);
            this.param.addPostParam("item_id", req.item_id);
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
        /// The base handler runs first, then the parse, update and the callback with the response
        /// and error.
        /// </summary>
        public override void Success(UnityEngine.WWW www_)
        {
            base.Success(www_);
            buySpeedrunShopItemResponse buySpeedrunShopItemResponse = this.ParseResponse<buySpeedrunShopItemResponse>(this.json);
            buySpeedrunShopItemResponse.update();
            this.del_success(buySpeedrunShopItemResponse, this.error);
        }
        /// <summary>
        /// Gives a separate, non-updated parse of json.
        /// </summary>
        public override ApiStructBase GetResponse()
        {
            return this.ParseResponse<buySpeedrunShopItemResponse>(this.json);
        }
        protected string requestPath = "quest/buy_speedrun_shop_item";
        private buySpeedrunShopItem.DelegateBuySpeedrunShopItem del_success;
    }
    public class buySpeedrunShopItemAPI : AppAPIRequest<buySpeedrunShopItemResponse>
    {
        public void Request(string session_id, int item_id)
        {
            base.Request<buySpeedrunShopItem>(new buySpeedrunShopItem(new buySpeedrunShopItemRequest(session_id, item_id), new buySpeedrunShopItem.DelegateBuySpeedrunShopItem(base.Success), new DelegateFailure(base.Failure), new DelegateTimeOut(base.TimeOut)));
        }
    }
}
