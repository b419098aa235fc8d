//
// MenuViewShutterManager.cs
//
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the screenshot screen of the character view. The shutter hides the buttons, calls fade_in
/// with white, captures the screen, restores the buttons and then opens popups about saving the
/// photo.
/// </summary>
public class MenuViewShutterManager : MenuPrefabBase
{
    [SerializeField]
    private MenuFade fade_ = null;
    [SerializeField]
    private GameObject picture_end_button_ = null;
    [SerializeField]
    private GameObject picture_button_ = null;

    private CharacterViewMain main_;
    private bool vertical_screen_f_;
    private PopupSystem popup;

    private void Start()
    {
        // Relies on OnEnable having found main_, because Unity calls OnEnable before Start.
        main_.mode_character_manager.SetPicture();

        this.popup = GameSystem.instance.popup_system;
    }

    private void OnEnable()
    {
        // Objectを取得
        this.main_ = GameObject.Find("CharacterViewMain").GetComponent<CharacterViewMain>();
        this.main_.mode_character_manager.SetPicture();
    }

    public void PushBack()
    {
        // Sets the character back to normal display before leaving through the Back state.
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0003", false);
        this.main_.mode_character_manager.SetNormal();
        this.NextState("Back");
    }

    public void OnShutter()
    {
        this.fade_.fade_in(Color.white, 0);

        this.picture_end_button_.SetActive(false);
        this.picture_button_.SetActive(false);
        // Started by name, so TakePicture must keep that name. The buttons are hidden before the
        // capture runs.
        StartCoroutine("TakePicture");
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0001", false);
    }

    public void OnResetCamera()
    {
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0001", false);
    }

    private IEnumerator TakePicture()
    {
        // Waits 0.3 s before the capture and 0.2 s after it, then opens the save prompt and shows
        // the buttons again.
        yield return new WaitForSeconds(0.3f);
        Application.CaptureScreenshot("ViewImage.png");
        Debug.Log("Application.CaptureScreenshot(ViewImage.png);");
        yield return new WaitForSeconds(0.2f);
        SaveButtonEvent();
        this.picture_end_button_.SetActive(true);
        this.picture_button_.SetActive(true);
    }

    public void OnRotate()
    {
        if (!this.vertical_screen_f_)
        {
            this.vertical_screen_f_ = true;
        }
        else
        {
            this.vertical_screen_f_ = false;
        }
    }

    private void SaveButtonEvent()
    {
        PopupParam popup_param = new PopupParam();
        popup_param.popup_mode_ = PopupMode.Select;
        popup_param.header_fixed_text_ = "写真の保存";
        popup_param.popup_fixed_text_ = "写真を保存しますか？";
        popup_param.no_call_back_ = () =>
        {
            popup.Close();

        };
        // Choosing OK opens a second popup that only reports the save. The screenshot was already
        // requested in TakePicture.
        popup_param.ok_call_back_ = this.OKButtonEvent;

        this.OpenWindow(popup_param);
    }

    private void OKButtonEvent()
    {
        PopupParam popup_param = new PopupParam();
        popup_param.popup_mode_ = PopupMode.Normal;
        popup_param.header_fixed_text_ = "写真の保存";
        popup_param.popup_fixed_text_ = "写真は保存されました。";
        popup_param.ok_call_back_ = () =>
        {
            popup.Close();
        };
        this.OpenWindow(popup_param);
    }

    private void OpenWindow(PopupParam param)
    {
        popup.param_ = param;

        // param_ is set before either path. An open popup is closed first and the new one opens in
        // the close callback, so the two windows never overlap.
        if (popup.is_popup_open)
        {
            popup.Close(() =>
            {
                popup.OpenWindow();
            });
        }
        else
        {
            popup.OpenWindow();
        }
    }
}
