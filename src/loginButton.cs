/*
 * Holds a loginAPI with auth_id, which starts empty, and app_version, which defaults to "0.0.0". A
 * click binds Success as the API's success handler.
 */
using WebClient;
using WebClient.API;
using WebClient.API.user;

/// <summary>
/// API用のngui.Button＋Script
/// </summary>
public class loginButton : UnityEngine.MonoBehaviour {
    private WebClient.API.user.loginAPI api_ = new WebClient.API.user.loginAPI();

    public string auth_id = string.Empty;
    public string app_version = "0.0.0";

    public void Success(WebClient.API.user.loginResponse res) {

    }

    public void OnClick () {
        api_.success_handler = Success;

    }
}
