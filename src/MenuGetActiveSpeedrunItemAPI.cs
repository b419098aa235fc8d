/*
 * Moves straight to the Success state on Start, without sending any request.
 */
using WebClient.API.speedrun;

public class MenuGetActiveSpeedrunItemAPI : MenuPrefabBase
{
    void Start()
    {
        NextState("Success");
    }
}
