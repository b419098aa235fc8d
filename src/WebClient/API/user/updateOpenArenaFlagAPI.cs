/*
 * Request turns a session id into an updateOpenArenaFlag job and submits it. The job's callbacks
 * are bound to this object's inherited Success, Failure and TimeOut.
 */
namespace WebClient.API.user
{
    public class updateOpenArenaFlagAPI : AppAPIRequest<updateOpenArenaFlagResponse>
    {
        public updateOpenArenaFlagAPI()
        {
        }

        public void Request(string session_id)
        {
            Request<updateOpenArenaFlag>(new updateOpenArenaFlag(
                new updateOpenArenaFlagRequest(session_id),
                new updateOpenArenaFlag.DelegateUpdateOpenArenaFlag(Success),
                new DelegateFailure(Failure),
                new DelegateTimeOut(TimeOut)));
        }
    }
}
