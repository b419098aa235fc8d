/*
 * Request builds a register job from a session id and an access token. It submits the job through
 * the inherited Request, routing results to this object's Success, Failure and TimeOut.
 */
namespace WebClient.API.user
{
    public class registerAPI : AppAPIRequest<registerResponse>
    {
        public registerAPI()
        {
        }

        public void Request(string session_id, string access_token)
        {
            Request<register>(new register(
                new registerRequest(session_id, access_token),
                new register.DelegateRegister(Success),
                new DelegateFailure(Failure),
                new DelegateTimeOut(TimeOut)));
        }
    }
}
