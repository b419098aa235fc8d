/*
 * Sends a symbol power-up call: the four arguments become a request wrapped in a job whose
 * success, failure and timeout callbacks are this object's inherited handlers.
 */
using WebClient.Struct;

namespace WebClient.API.memoria
{
    public class symbolPowerUpAPI : AppAPIRequest<symbolPowerUpResponse>
    {
        public void Request(string session_id, long instance_id, int cnt, int memoria_type)
        {
            base.Request<symbolPowerUp>(new symbolPowerUp(new symbolPowerUpRequest(session_id, instance_id, cnt, memoria_type), new symbolPowerUp.DelegateSymbolPowerUp(base.Success), new DelegateFailure(base.Failure), new DelegateTimeOut(base.TimeOut)));
        }
    }
}
