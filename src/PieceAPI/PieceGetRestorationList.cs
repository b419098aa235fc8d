/*
 * Requests the restoration recipe list with the session id alone. PieceGetRecipeAPI subscribes to
 * its events and reads the list from the response.
 */
using UnityEngine;
using WebClient;
using WebClient.API.memoria;

namespace PieceAPI
{
    public class PieceGetRestorationList : MenuAPIBase<WebClient.API.memoria.getRestorationListResponse, WebClient.API.memoria.getRestorationListAPI>
    {
        public PieceGetRestorationList() { }
        public void Request()
        {
            Initialize();
            API_.Request(session_id);
        }
    }
}
