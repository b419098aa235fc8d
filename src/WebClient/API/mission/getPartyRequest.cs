/*
 * Holds the session id that a getParty job posts to the server.
 */
using WebClient.Struct;

namespace WebClient.API.mission
{
    public class getPartyRequest
    {
        public getPartyRequest(string session_id)
        {
            this.session_id = session_id;
        }

        public string session_id;
    }
}
