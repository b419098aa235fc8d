/*
 * Request wraps the session id in an updateBirthdayFlagRequest and submits the job. Its success,
 * failure and time-out results come back to this object's inherited handlers.
 */
namespace WebClient.API.user
{
    public class updateBirthdayFlagAPI : AppAPIRequest<updateBirthdayFlagResponse>
    {
        public updateBirthdayFlagAPI()
        {
        }

        public void Request(string session_id)
        {
            Request<updateBirthdayFlag>(new updateBirthdayFlag(
                new updateBirthdayFlagRequest(session_id),
                new updateBirthdayFlag.DelegateUpdateBirthdayFlag(Success),
                new DelegateFailure(Failure),
                new DelegateTimeOut(TimeOut)));
        }
    }
}
