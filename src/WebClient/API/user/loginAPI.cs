/*
 * Sends the login call. Request packs its six arguments into a loginRequest and submits a login
 * job whose success, failure and time-out callbacks are this object's inherited handlers.
 */
namespace WebClient.API.user
{
    public class loginAPI : AppAPIRequest<loginResponse>
    {
        public loginAPI()
        {
        }

        public void Request(string auth_id, string app_version, string uuid, int os, string os_version, string term_name)
        {
            Request<login>(new login(
                new loginRequest(auth_id, app_version, uuid, os, os_version, term_name),
                new login.DelegateLogin(Success),
                new DelegateFailure(Failure),
                new DelegateTimeOut(TimeOut)));
        }
    }
}
