/*
 * Requests the mission schedule with the session id alone. LogOnRequest runs after Initialize and
 * before sending.
 */
using UnityEngine;


namespace MissionAPI
{
    public class GetScheduleAPI
            : MenuAPIBase<WebClient.API.mission.getScheduleResponse, WebClient.API.mission.getScheduleAPI>
    {
        public GetScheduleAPI() { }

        public void Request()
        {
            base.Initialize();
            LogOnRequest();
            API_.Request(session_id);
        }
    }
}
