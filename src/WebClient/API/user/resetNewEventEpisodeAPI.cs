/*
 * Request wraps a session id and an episode id in a resetNewEventEpisodeRequest. It submits the
 * resulting job with this object's inherited Success, Failure and TimeOut as callbacks.
 */
namespace WebClient.API.user
{
    public class resetNewEventEpisodeAPI : AppAPIRequest<resetNewEventEpisodeResponse>
    {
        public resetNewEventEpisodeAPI()
        {
        }

        public void Request(string session_id, int episode_id)
        {
            Request<resetNewEventEpisode>(new resetNewEventEpisode(
                new resetNewEventEpisodeRequest(session_id, episode_id),
                new resetNewEventEpisode.DelegateResetNewEventEpisode(Success),
                new DelegateFailure(Failure),
                new DelegateTimeOut(TimeOut)));
        }
    }
}
