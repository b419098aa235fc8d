/*
 * Moves straight to the Success state on Start, without sending any request.
 */
using WebClient.API;
using WebClient.API.resource;

public class MenuGetMissionResourcesAPI : MenuPrefabBase
{
    void Start()
    {
        NextState("Success");
    }
}
