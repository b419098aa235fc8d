/*
 * A click binds Success and sends app_version, which defaults to "0.0.0", in a game version
 * request.
 */
using WebClient;
using WebClient.API;
using WebClient.API.system;

public class getGameVersionButton : UnityEngine.MonoBehaviour {
    private WebClient.API.system.getGameVersionAPI api_ = new WebClient.API.system.getGameVersionAPI();
    public string app_version = "0.0.0";

    public void Success(WebClient.API.system.getGameVersionResponse res) {

    }

    public void OnClick () {
        api_.success_handler = Success;
        api_.Request(app_version);
    }
}
