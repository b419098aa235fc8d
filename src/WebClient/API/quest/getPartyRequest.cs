/*
 * Holds a session id and a mission id, both copied by the constructor as given.
 */
using WebClient.Struct;

namespace WebClient.API.quest
{
    public class getPartyRequest
    {
        public getPartyRequest(string session_id, int mission_id)
        {
            this.session_id = session_id;
            this.mission_id = mission_id;
        }

        public string session_id;

        public int mission_id;
    }
}
