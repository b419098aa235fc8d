/*
 * Request wraps the session id in an updateOpenSpeedRunFlagRequest and submits the job. Success,
 * Failure and TimeOut of this object receive the outcome.
 */
namespace WebClient.API.user
{
    public class updateOpenSpeedRunFlagAPI : AppAPIRequest<updateOpenSpeedRunFlagResponse>
    {
        public updateOpenSpeedRunFlagAPI()
        {
        }

        public void Request(string session_id)
        {
            Request<updateOpenSpeedRunFlag>(new updateOpenSpeedRunFlag(
                new updateOpenSpeedRunFlagRequest(session_id),
                new updateOpenSpeedRunFlag.DelegateUpdateOpenSpeedRunFlag(Success),
                new DelegateFailure(Failure),
                new DelegateTimeOut(TimeOut)));
        }
    }
}
