/*
 * Shows a web page in an embedded web view on a panel, appending user and app details to the URL
 * as query parameters. Open initialises the view, loads the page, shows the panel and registers
 * Close on the back-key stack. Close hides everything, runs the one-shot close callback and
 * restores the back key. Messages from the page arrive in web_view_call, which forwards them to
 * the scheme callback and handles an OpenURL command. The web view object is destroyed only when a
 * message arrives while the panel is inactive.
 */
using System;
using UnityEngine;

public class WebViewSystem : MonoBehaviour
{
    /// <summary>
    /// Open saves the back key's enabled state here and Close restores it, so each Close should
    /// follow a matching Open.
    /// </summary>
    bool origin_backkey_state_;

    [SerializeField]
    GameObject body_ = null;

    [SerializeField]
    WebViewObject web_view_obj_ = null;

    public string path_ = string.Empty;
    public string url_ = string.Empty;

    System.Action close_call_back_ = null;
    public System.Action close_call_back
    {
        set { close_call_back_ = value; }
    }

    System.Action<string> scheme_call_back_ = null;
    public System.Action<string> scheme_call_back
    {
        set { scheme_call_back_ = value; }
    }

    void Start()
    {
        
    }

    public void Open(bool in_param = true)
    {
        GameSystem game_system = GameSystem.instance;

        UserParam user_param = game_system.data_system.user_param;

        int i_os = 0;
        {
            i_os = 1;
        }

        string param_str = string.Empty;
        // Picks the separator so the parameters extend any existing query: "page?a=1" gets
        // "&IDFA=...", while "page" gets "?IDFA=...".
        if (url_.IndexOf("?")>=0) {
            param_str += "&";
        } else {
            param_str += "?";
        }
        param_str += "IDFA=" + AlmevanPlugin.getIDFA();
        param_str += "&OS=" + i_os;
        param_str += "&friend_id=" + user_param.friend_id;
        param_str += "&user_name=" + user_param.user_name;
        param_str += "&app_version=" + game_system.app_version;
        
        // With in_param false, the URL is loaded unchanged.
        if (!in_param) {
            param_str = string.Empty;
        }
        
        Debug.Log(this.GetType().ToString() + ".Open:"+url_ + param_str);
        
        CreateWebView();
        web_view_obj_.SetVisibility(true);
        
        // A relative or malformed address makes new Uri throw; AbsoluteUri passes the escaped form
        // to the view.
        Uri uri = new Uri(url_ + param_str);
        web_view_obj_.LoadURL(uri.AbsoluteUri);

        body_.SetActive(true);

        AndroidBackKey android_back_key = GameSystem.instance.button_system.back_key;
        {
            // Pushing Close lets the Android back key close this view; Close pops it again.
            android_back_key.Push(Close);

            origin_backkey_state_ = android_back_key.enabled;
            android_back_key.enabled = true;
        }
    }

    public void end()
    {
        Debug.Log(this.GetType().ToString() + ".end()");
        web_view_obj_.SetVisibility(false);

        body_.SetActive(false);
        scheme_call_back_ = null;
    }

    public void Close()
    {
        Debug.Log(this.GetType().ToString() + ".Close()");
        end();

        if (close_call_back_ != null)
        {
            // Clearing the callback after the call means it runs at most once per assignment.
            close_call_back_();
            close_call_back_ = null;
        }

        {
            AndroidBackKey android_back_key = GameSystem.instance.button_system.back_key;
            {
                android_back_key.Pop();

                android_back_key.enabled = origin_backkey_state_;
            }
        }
    }

    public void CreateWebView()
    {
        float top_size = 90;
        float normal_size = 800;

        // Reserves a top strip scaled from 90 units of an 800-unit-high layout; a 1600-pixel
        // screen gives 1600 * 0.1125 = 180 pixels.
        int room_h = (int)((float)Screen.height * (top_size / normal_size));

        web_view_obj_.Init(web_view_call, false);
        web_view_obj_.SetMargins(0, room_h, 0, 0);
    }

    // WebView Call
    public void web_view_call(string in_message)
    {
        Debug.Log(this.GetType().ToString()+".web_view_call:"+in_message);

        if (scheme_call_back_ != null)
        {
            scheme_call_back_(in_message);
        }

        if (in_message != string.Empty)
        {
            // The expected form is "OpenURL,<address>", and only the second field is used as the
            // address.
            string[] param = in_message.Split(',');
            if (param.Length > 1)
            {
                Debug.Log("Param[0]:"+param[0]);

                if (param[0] == "OpenURL")
                {
                    string url = param[1];
                    Debug.Log("OpenURL:"+url);
                    Application.OpenURL(url);
                    
                    // Close deactivates body_, so the check below then destroys the web view.
                    Close();
                }
            }                
        }

        if (!body_.activeSelf)
        {
            web_view_obj_.Destroy();
        }
    }
}
