using UnityEngine;
using System.Collections;

public class JamCaller : MonoBehaviour
{
    private bool is_trasitioned_to_jam_ = false;

    public void OpenAgreementPopup(System.Action on_calling_finished, System.Action on_not_open_jam)
    {
        PopupParam param = new PopupParam();
        param.popup_mode_       = PopupMode.Select;
        param.header_text_key_  = "menu_jam_popup_title";
        param.popup_text_key_   = "menu_jam_popup_text";

        param.ok_call_back_ = () => {
            StartCoroutine(CallOpenJam(on_calling_finished));
        };
        param.no_call_back_ = () =>
        {
            if ( on_not_open_jam != null ) on_not_open_jam();
            popup_system.Close();
        };
        
        popup_system.param_ = param;
        popup_system.OpenWindow();
    }

    private IEnumerator CallOpenJam(System.Action on_calling_finished)
    {
        bool popup_completely_closed = false;
        popup_system.Close(() => { popup_completely_closed = true; });
        while (!popup_completely_closed) { yield return null; } // ポップアップが消えるのを待つ


        string jam_url = string.Empty;
        string store_url = string.Empty;
        #if UNITY_EDITOR
        #elif UNITY_ANDROID
        jam_url     = "com.ateamid.jam://";
        store_url   = "https://play.google.com/store/apps/details?id=com.ateamid.jam";
        #endif


        ButtonState original_state  = button_system.state;
        bool original_enable        = button_system.back_key.enabled;
        button_system.state         = ButtonState.Off;
        button_system.back_key.enabled = false;

        is_trasitioned_to_jam_      = false;
        float timer_                = 5f; // Lateで動くのでちょっと余裕を持つ

        Application.OpenURL(jam_url); // コールが来る
        float now_time              = Time.realtimeSinceStartup;

        while (timer_ > 0f && !is_trasitioned_to_jam_) // resumeかfocusが入ったら止める（戻ってきたとき）
        {
            timer_                  -= Time.unscaledDeltaTime;
            yield return null;
        }
        
        if (now_time - Time.realtimeSinceStartup < -3f) // 立ち上がるのに3秒以上かかったとき、本当にjamを起動する
        {
            if(!is_trasitioned_to_jam_) // データが残っていたら立ち上がらなかった
            {
                Application.OpenURL(store_url);
            }
        }
        
        button_system.state         = original_state;
        button_system.back_key.enabled = original_enable;
        
        if ( on_calling_finished != null )
        {
            on_calling_finished();
        }
    }
    

    private void OnApplicationPause( bool pauseStatus )
    {
        is_trasitioned_to_jam_      = true;
    }

    private void OnApplicationFocus( bool pauseStatus )
    {
        is_trasitioned_to_jam_      = true;
    }
    

    private CoroutineManager coroutine_manager
    {
        get { return GameSystem.instance.coroutine_manager; }
    }

    private PopupSystem popup_system
    {
        get { return GameSystem.instance.popup_system; }
    }

    private ButtonSystem button_system
    {
        get { return GameSystem.instance.button_system; }
    }
}
