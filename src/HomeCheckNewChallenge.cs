/*
 * Asks with a popup about a new challenge when the launcher entry at index 6 has pop_up_flag 1.
 * The OK button closes the popup and goes to the "Yes" state. The newbie tutorial, or any other
 * flag value, goes straight to NextState.
 */
using UnityEngine;

public class HomeCheckNewChallenge : MenuPrefabBase {

    //ポップアップ表示システム
    PopupSystem popup_system_;

	void Start () {
        popup_system_ = GameSystem.instance.popup_system;

        MenuSystem menu = GameSystem.instance.data_system.menu_system;
        if(GameSystem.instance.tutorial_system.is_newbie_tutorial)
        {
            NextState();
        }else{
            if(menu.launcher_info[6].pop_up_flag == 1){
                OpenWindow();
            }else{
                NextState();
            }
        }
	}

    /// <summary>
    /// ウィンドウを開く
    /// </summary>
    void OpenWindow()
    {
        PopupParam param = new PopupParam();
        param.popup_mode_ = PopupMode.Normal;
        param.header_text_key_ = "check_challenge";
        param.popup_text_key_ = "check_challenge_text";

        // OK closes the popup and moves to the "Yes" state.
        param.ok_call_back_ = () => YesPush();

        popup_system_.param_ = param;
        popup_system_.OpenWindow();
    }

    void YesPush()
    {
        popup_system_.Close();
        NextState("Yes");
    }
}
