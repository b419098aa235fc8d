/*
 * Moves straight to the Success state on Start, without sending any request.
 */
using WebClient.API.quest;

public class MenuGetMissionListAPI : MenuPrefabBase
{
    void Start()
    {
        NextState("Success");
    }
}
