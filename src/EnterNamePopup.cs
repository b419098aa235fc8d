/*
 * Popup for changing the user name. It opens with the stored name and enables the decide button
 * only for a changed, non-blank entry; decide closes it and sends a rename request. A successful
 * request stores and saves the new name, tells the caller, shows a result dialog and then moves
 * the menu on; a failed one reopens the popup. Cancel and the back key close it and move the menu
 * on with kBackMessageToLuaOnClose.
 */
using UnityEngine;

public class EnterNamePopup : PopupBase
{
    public System.Action<string> new_name_call_back_;

    [SerializeField]
    private UILabel input_label_;

    [SerializeField]
    private MenuPrefabBase menu_base_;

    [SerializeField]
    private NativeKeyboard keyboard_;

    [SerializeField]
    private Common.UI.ButtonObj decide_button_;
    UIWidget decide_button_widget_;

    [SerializeField]
    private string header_key_popup_result; // 表示ダイアログのヘッダーのキー。

    [SerializeField]
    private string message_key_on_updated;            // 更新成功時のダイアログに表示するメッセージのキー。

    public const string kBackMessageToLuaOnClose = "ChangeNamePopupClosed";

    protected override void OnSpawned()
    {
        base.OnSpawned();

        input_label_.text = current_user_name_;
        decide_button_widget_ = decide_button_.GetComponent<UIWidget>();
        transform.localScale = new Vector3(1, 0, 1);
        Open();
    }

    private void LateUpdate()
    {
        // Example: with stored name "Ann", an input of "Ann" or "   " leaves the button off and
        // gray, while "Bob" enables it.
        bool enable = input_label_.text != current_user_name_ && input_label_.text.Trim().Length > 0;
        decide_button_.state = enable ? ButtonState.Normal : ButtonState.Off;
        decide_button_widget_.color = enable ? Color.white : Color.gray;
    }

    private void PushCancel()
    {
        Close(SendNextState);
    }

    private void PushDecide()
    {
        Close(RunRenameCommunication);
    }

    private void RunRenameCommunication()
    {
        ButtonSystem button_system = game_system.button_system;
        string new_name = input_label_.text;
        // The button state before the request is captured so on_end can restore it after loading
        // ends, whatever the outcome.
        ButtonState origin_state = button_system.state;

        renameAPI method = new renameAPI();

        method.on_end += game_system.loading.end;
        method.on_end += () => button_system.state = origin_state;
        method.on_succeeded += (WebClient.API.user.renameResponse res) => OnRenameSucceeded(res, new_name);
        method.on_failed += OnRenameFailed;

        game_system.loading.play();
        // Buttons stay off while the request runs.
        button_system.state = ButtonState.Off;

        method.Request(new_name);
    }

    private void OnRenameSucceeded(WebClient.API.user.renameResponse response, string new_name)
    {
        data_system.user_param.user_name = new_name;
        // new_name_call_back_ is invoked without a null check, so it must be set before a rename
        // succeeds.
        new_name_call_back_(new_name);
        data_system.SaveParam();

        StartCoroutine(ShowResultPopup(true, message_key_on_updated));
    }

    private void OnRenameFailed(WebClient.API.ErrorClass error_info)
    {
        Open();
    }

    private System.Collections.IEnumerator ShowResultPopup(bool is_succeeded, string message_key)
    {
        PopupSystem popup_system = game_system.popup_system;

        bool popup_closed = false;

        PopupParam param = new PopupParam();
        param.popup_mode_ = PopupMode.Normal;
        param.header_text_key_ = header_key_popup_result;
        param.popup_text_key_ = message_key;
        // The dialog's OK closes it; the loop below polls each frame until the close animation
        // sets popup_closed.
        param.ok_call_back_ = popup_system.Close;
        param.end_animation_call_back_ = () => popup_closed = true;
        popup_system.param_ = param;
        popup_system.OpenWindow();

        while (popup_closed == false)
        {
            yield return null;
        }

        if (is_succeeded)
        {
            SendNextState();
        }
        else
        {
            Open();
        }
    }

    protected override void OnBackKey()
    {
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0003");
        PushCancel();
    }

    private void SendNextState()
    {
        menu_base_.NextState(kBackMessageToLuaOnClose);
    }

    private DataSystem data_system { get { return game_system.data_system; } }
    private string current_user_name_ { get { return data_system.user_param.user_name; } }
}
