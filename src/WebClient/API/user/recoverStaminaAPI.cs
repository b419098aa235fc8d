/*
 * Front end for stamina recovery. Request wraps session_id and stamina_type in a
 * recoverStaminaRequest and submits a recoverStamina job wired to this object's Success, Failure
 * and TimeOut.
 */
namespace WebClient.API.user
{
    public class recoverStaminaAPI : AppAPIRequest<recoverStaminaResponse>
    {
        public recoverStaminaAPI()
        {
        }

        public void Request(string session_id, int stamina_type)
        {
            Request<recoverStamina>(new recoverStamina(
                new recoverStaminaRequest(session_id, stamina_type),
                new recoverStamina.DelegateRecoverStamina(Success),
                new DelegateFailure(Failure),
                new DelegateTimeOut(TimeOut)));
        }
    }
}
