/*
 * Defines the user/reset_new_event_episode call. The request pairs a session_id with an integer
 * episode_id, and both are posted as form fields. The response carries a single integer result.
 * The job takes its encryption key and VI from the user's stored parameters. On a reply it parses
 * the json, runs update() on the result and hands it, with the inherited error, to the success
 * delegate.
 */
using UnityEngine;
using WebClient.Struct;

namespace WebClient.API.user
{
    public class resetNewEventEpisodeRequest
    {
        public string session_id;
        public int episode_id;
        public resetNewEventEpisodeRequest(string session_id, int episode_id)
        {
            this.session_id = session_id;
            this.episode_id = episode_id;
        }
    }
    public class resetNewEventEpisodeResponse : ApiStructBase
    {
        public int result;
    }
    public class resetNewEventEpisode : ApiRequestBase
    {
        public delegate void DelegateResetNewEventEpisode(resetNewEventEpisodeResponse res, ErrorClass error);
        DelegateResetNewEventEpisode del_success;
        protected string requestPath = "user/reset_new_event_episode";

        /**
        * @brief コンストラクタ
        */
        public resetNewEventEpisode (
            resetNewEventEpisodeRequest req,
            DelegateResetNewEventEpisode func,
            DelegateFailure failure,
            DelegateTimeOut time_out
        ) : base(failure, time_out)
        {
            param = GetJobParam;
            param.addPostParam("session_id", req.session_id);
            param.addPostParam("episode_id", req.episode_id);
            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
            del_success = func;
        }
        public override string Path { get { return requestPath; } }
        public override void Success (WWW www_)
        {
            base.Success(www_);
            // Parsing follows base.Success, so any work the base does on the reply comes before
            // it.
            resetNewEventEpisodeResponse response = ParseResponse<resetNewEventEpisodeResponse>(this.json);

            response.update();

            del_success(response, error);
        }
        public override ApiStructBase GetResponse()
        {
            // Each call re-parses this.json and returns a new object.
            return ParseResponse<resetNewEventEpisodeResponse>(this.json);
        }
    }
}
