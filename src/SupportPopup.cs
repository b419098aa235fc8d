/*
 * Support popup whose three push handlers each log the press, play the same button sound, point
 * the shared web view at the help, information or legal list page and open it. The back button and
 * the back key both play a different sound and close the popup.
 */
using UnityEngine;

public class SupportPopup : PopupBase {
    public void Start() {
        // Scale starts at zero on x and z with y at one, so the popup is flat until something else
        // scales it.
        transform.localScale = new Vector3(0.0f, 1.0f, 0.0f);
    }
    public void PushHelp() {
        Debug.Log(GetType().ToString() + ".push");

        GameSystem game_system = GameSystem.instance;
        game_system.sound_ctrl.PlaySE("se_bt_0016", false);

        WebViewSystem web_view_system = game_system.web_view_system;
        // The URL is assigned before Open is called on the same web view object.
        web_view_system.url_ = Seven.MakeWebViewURL("help/list/");
        web_view_system.Open(true);
    }
    public void PushNews() {
        Debug.Log(GetType().ToString() + ".push");

        GameSystem game_system = GameSystem.instance;
        game_system.sound_ctrl.PlaySE("se_bt_0016", false);

        WebViewSystem web_view_system = game_system.web_view_system;
        web_view_system.url_ = Seven.MakeWebViewURL("information/list/");
        web_view_system.Open(true);
    }
    public void PushLegal() {
        Debug.Log(GetType().ToString() + ".push");

        GameSystem game_system = GameSystem.instance;
        game_system.sound_ctrl.PlaySE("se_bt_0016", false);

        WebViewSystem web_view_system = game_system.web_view_system;
        web_view_system.url_ = Seven.MakeWebViewURL("legal/list/");
        web_view_system.Open(true);
    }
    private void PushBackButton() {
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0003", false);

        Close();
    }
    /// <summary>
    /// The device back key takes the same path as the back button, so both play the sound and then
    /// close.
    /// </summary>
    protected override void OnBackKey() {
        PushBackButton();
    }
}
