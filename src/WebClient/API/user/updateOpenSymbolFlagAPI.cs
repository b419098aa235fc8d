/*
 * Request builds an updateOpenSymbolFlag job from the session id and submits it. The job's results
 * come back to this object's inherited callbacks.
 */
namespace WebClient.API.user
{
    public class updateOpenSymbolFlagAPI : AppAPIRequest<updateOpenSymbolFlagResponse>
    {
        public updateOpenSymbolFlagAPI()
        {
        }

        public void Request(string session_id)
        {
            Request<updateOpenSymbolFlag>(new updateOpenSymbolFlag(
                new updateOpenSymbolFlagRequest(session_id),
                new updateOpenSymbolFlag.DelegateUpdateOpenSymbolFlag(Success),
                new DelegateFailure(Failure),
                new DelegateTimeOut(TimeOut)));
        }
    }
}
