/*
 * Sends the dungeon result call: Request puts the session id, mission action, remaining HP and
 * kizuna gauge strings into a request object, and binds this class's Success, Failure and TimeOut
 * handlers to it as callbacks.
 */
using WebClient.Struct;

namespace WebClient.API.dungeon
{
    public class dungeonResultAPI : AppAPIRequest<dungeonResultResponse>
    {
        public dungeonResultAPI()
            : base()
        {
        }

        public void Request(string session_id, string mission_action, string remain_hp, string kizuna_gauge)
        {
            this.Request<dungeonResult>(new dungeonResult(
                new dungeonResultRequest(session_id, mission_action, remain_hp, kizuna_gauge),
                new dungeonResult.DelegateDungeonResult(Success),
                new DelegateFailure(Failure),
                new DelegateTimeOut(TimeOut)));
        }
    }
}
