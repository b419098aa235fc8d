/*
 * Front end for setting the user's introduction. Request builds a setUserIntroduce job from the
 * session id and text and submits it with this object's inherited callbacks.
 */
namespace WebClient.API.user
{
    public class setUserIntroduceAPI : AppAPIRequest<setUserIntroduceResponse>
    {
        public setUserIntroduceAPI()
        {
        }

        public void Request(string session_id, string change_introduce)
        {
            Request<setUserIntroduce>(new setUserIntroduce(
                new setUserIntroduceRequest(session_id, change_introduce),
                new setUserIntroduce.DelegateSetUserIntroduce(Success),
                new DelegateFailure(Failure),
                new DelegateTimeOut(TimeOut)));
        }
    }
}
