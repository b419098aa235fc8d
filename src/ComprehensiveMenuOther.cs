/*
 * Drives the "other" submenu that ComprehensiveMenu spawns as its child. Start finds that parent
 * window and points every listed button at ButtonCallBack, which forwards a state name to the
 * window's menu_base_. The cache-clear, bulk-download and return-to-title flows each disable
 * input, fill one shared PopupParam and open a Select popup. "No" restores input. "Yes" closes the
 * popup, fades to black and switches scene. The back key is passed to the window's current
 * back_button_callback_.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("UI/Menu/ComprehensiveMenuOther")]
public class ComprehensiveMenuOther : PopupBase
{
    #region 変数宣言定義
    /// <summary>
    /// Taken from transform.parent in Start, so this object has to be a direct child of a
    /// ComprehensiveMenu.
    /// </summary>
    private ComprehensiveMenu window_;
    private GameSystem game_system_ = null;
    private WebViewSystem web_view_ = null;

    //ポップアップデータ
    private PopupSystem popup_system_ = null;
    /// <summary>
    /// One instance is reused by every confirmation flow; each flow overwrites its mode, text keys
    /// and both callbacks before opening the popup.
    /// </summary>
    private PopupParam popup_param_ = null;

    [SerializeField]
    private UILabel game_center_text_;

    [SerializeField]
    private List<MenuCoordinationButton> button_list_ = new List<MenuCoordinationButton>();
    #endregion

    #region ゲーム処理
    // Use this for initialization
    public void Start()
    {
        game_system_ = GameSystem.instance;
        web_view_ = game_system_.web_view_system;
        popup_system_ = GameSystem.instance.popup_system;
        popup_param_ = new PopupParam();

        // Start sets every button in button_list_ to call ButtonCallBack, then sets the
        // game-center label and icon.
        window_ = transform.parent.GetComponent<ComprehensiveMenu>();

        //ボタンのコールバックを登録
        foreach(var button in button_list_)
            button.call_back_ = ButtonCallBack;

        //ゲームセンターのボタンテキスト,スプライト制御
        SetGameCenterText();
    }

    /// <summary>
    /// Overrides the base Awake with an empty body, so the base class's Awake logic does not run
    /// for this component.
    /// </summary>
    public override void Awake()
    {
    }

    /// <summary>
    /// オブジェクトが表示状態になった時に呼ばれます
    /// </summary>
    private void OnEnable()
    {
        // Runs on every enable, restoring full scale and a local position of (1,1,1).
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.one;
    }
    #endregion

    #region インターフェース
    /// <summary>
    /// 戻る
    /// </summary>
    protected override void OnBackKey()
    {
        // While the submenu is open this is PushOtherBackButton, so back returns to the root menu.
        window_.back_button_callback_();
    }

    /// <summary>
    /// ゲームセンターのボタンのテキスト
    /// </summary>
    private void SetGameCenterText()
    {
        game_center_text_.text = "Google\nPlay";
        // Indexes the third button directly, so button_list_ needs at least three entries.
        button_list_[2].SetButtonSprite("home_sub_icon_15_b");
    }

    /// <summary>
    /// キャッシュクリア
    /// </summary>
    public void PushCacheClear()
    {
        // The parent's back button and this menu's buttons are both disabled while the popup is
        // open; the "no" callback re-enables both.
        window_.SetBackButtonActive(false);
        SetButtonActive(false);
        
        //ポップアップデータ
        popup_param_.popup_mode_ = PopupMode.Select;
        popup_param_.header_text_key_ = "clear_cache";
        popup_param_.popup_text_key_ = "menu_cache_clear_popup_text";
        popup_param_.ok_call_back_ = delegate
        {
            // The clear sequence runs on the shared coroutine manager, not through this
            // component's StartCoroutine.
            GameSystem.instance.coroutine_manager.Run(CallCacheClear());
        };
        popup_param_.no_call_back_ = delegate
        {
            SetButtonActive(true);
            window_.SetBackButtonActive(true);
            popup_system_.Close();
        };
        popup_system_.param_ = popup_param_;
        popup_system_.OpenWindow();
    }

    /// <summary>
    /// キャッシュクリア
    /// </summary>
    private IEnumerator CallCacheClear()
    {
        // Waits one frame before closing the popup and fading.
        yield return null;
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0002");
        popup_system_.Close();

        Fade fade_ = Fade.instance;
        fade_.fade_out(Color.black, 0);
        while (fade_.is_end == false) yield return null;

        GameSystem game_system = GameSystem.instance;
        game_system.button_system.state = ButtonState.Normal;
        // Pooled objects other than popups are despawned, and one more frame passes before the
        // scene change.
        game_system.pool_system.DespawnAllWithoutPopup();
        yield return null;

        game_system.scene_ctrl.setScene("ClearCache");
    }

    /// <summary>
    /// データ一括DL
    /// </summary>
    private void PushDownLoadButton()
    {
        // Follows the same disable, confirm and restore steps as PushCacheClear.
        window_.SetBackButtonActive(false);
        SetButtonActive(false);

        //ポップアップデータ
        popup_param_.popup_mode_ = PopupMode.Select;
        popup_param_.header_text_key_ = "menu_all_download_popup_head";
        popup_param_.popup_text_key_ = "menu_all_download_popup_text";
        popup_param_.ok_call_back_ = delegate
        {
            CallResourceDataDownLoad();
        };
        popup_param_.no_call_back_ = delegate
        {
            SetButtonActive(true);
            window_.SetBackButtonActive(true);
            popup_system_.Close();
        };
        popup_system_.param_ = popup_param_;
        popup_system_.OpenWindow();
    }

    // ロード画面へ遷移
    private IEnumerator loadAllCoroutine()
    {
        // Same sequence as CallCacheClear but ends in the "Loading" scene.
        yield return null;
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0002");
        popup_system_.Close();

        Fade fade_ = Fade.instance;
        fade_.fade_out(Color.black, 0);
        while (fade_.is_end == false) yield return null;

        GameSystem game_system = GameSystem.instance;
        game_system.button_system.state = ButtonState.Normal;
        game_system.pool_system.DespawnAllWithoutPopup();
        yield return null;

        game_system.scene_ctrl.setScene("Loading");
    }

    /// <summary>
    /// リソースデータダウンロード
    /// </summary>
    private void CallResourceDataDownLoad()
    {
        popup_system_.Close();
        GameSystem.instance.coroutine_manager.Run(loadAllCoroutine());
    }

    /// <summary>
    /// アプリ詳細への遷移
    /// </summary>
    public void PushGameCentor()
    {
        // Always goes to the Android routine.
        PushGameCenterAndroid();
    }

    private void PushGameCenterAndroid()
    {
        Debug.Log("PushGameCenterAndroid");

        // Builds a VIEW intent through JNI that targets a fixed browser activity and a fixed
        // address, then starts it from Unity's current activity.
        AndroidJavaClass uriDef = new AndroidJavaClass("android.net.Uri");
        AndroidJavaClass uPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = uPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
        AndroidJavaObject object_OpenApp = new AndroidJavaObject ("android.content.Intent");

        object_OpenApp.Call<AndroidJavaObject> ("setAction", "android.intent.action.VIEW");
        object_OpenApp.Call<AndroidJavaObject> ("setClassName", "com.android.chrome", "com.google.android.apps.chrome.Main");
        object_OpenApp.Call<AndroidJavaObject> ("setData",uriDef.CallStatic<AndroidJavaObject>("parse", "https://play.google.com/apps?hl=ja"));
        currentActivity.Call("startActivity", object_OpenApp);

        // Releases the Java references held by the intent and the activity.
        object_OpenApp.Dispose();
        currentActivity.Dispose();
    }

    private void PushGameCenterIOS()
    {
        string url = string.Format("gamecenter://");
        Application.OpenURL(url);
    }

    /// <summary>
    ///法務画面開く
    /// </summary>
    public void PushLegal()
    {
        // The web view's address is built from a relative path before the view is opened.
        web_view_.url_ = Seven.MakeWebViewURL(@"legal/list/");
        web_view_.Open(true);
    }
    #endregion

    #region ボタンコールバック
    /// <summary>
    /// ボタンコールバック
    /// </summary>
    private void ButtonCallBack(string state)
    {
        // Each button passes its own state name, which goes straight to the parent menu's state
        // machine.
        window_.menu_base_.NextState(state);
    }

    /// <summary>
    /// タイトル画面へ遷移
    /// </summary>
    private void PushTitleButton()
    {
        // Follows the same disable, confirm and restore steps as the other confirmation flows.
        window_.SetBackButtonActive(false);
        SetButtonActive(false);

        //ポップアップデータ
        popup_param_.popup_mode_ = PopupMode.Select;
        popup_param_.header_text_key_ = "menu_return_title_popup_head";
        popup_param_.popup_text_key_ = "menu_return_title_popup_text";
        popup_param_.ok_call_back_ = delegate
        {
            CallTitleState();
        };
        popup_param_.no_call_back_ = delegate
        {
            SetButtonActive(true);
            window_.SetBackButtonActive(true);
            popup_system_.Close();
        };
        popup_system_.param_ = popup_param_;
        popup_system_.OpenWindow();
    }

    /// <summary>
    /// タイトルステートを呼び出す
    /// </summary>
    private void CallTitleState()
    {
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0002");
        popup_system_.Close(() =>
        {
            // The transition starts only after the popup has finished closing, and it runs as a
            // coroutine on this component.
            StartCoroutine(window_.ButtonCallBackCoroutine("Opening"));
        });
    }
    #endregion

    #region 各メソッド
    private void SetButtonActive(bool active)
    {
        // Each button must have a BoxCollider, or GetComponent returns null and this line throws.
        foreach (var button in button_list_)
            button.GetComponent<BoxCollider>().enabled = active;
    }
    #endregion
}
