/*
 * One popup serves both registering and carrying out an account inheritance. OpenEntry and
 * OpenInherit swap the label keys and point the shared main button at PushEntry or PushInherit
 * before opening. Each push starts a coroutine that calls InheritSystem and waits each frame for
 * its is_end flag; after inheriting, end_call_back_ receives is_inherit. Help opens a help page in
 * the web view, while back or the back key plays a sound and closes.
 */
using UnityEngine;
using System.Collections;
using Common.UI;

public class InheritancePopup : PopupBase
{
  public WindowCallBack close_call_back_;			// 毎回設定は冗長なのでインスペクタから
  private GameSystem game_system_;

  private System.Action<bool> end_call_back_;
  /// <summary>
  /// Write-only and optional, since inheritCoroutine checks for null before calling it.
  /// </summary>
  public System.Action<bool> end_call_back
  {
    set
    {
      this.end_call_back_ = value;
    }
  }

  [SerializeField] protected MenuPrefabBase _menu_base;
  private WebViewSystem web_view_;
  [SerializeField] LocalizeUILabel _button_localize_inherit;
  [SerializeField] LocalizeUILabel _button_localize_help;
  [SerializeField] LocalizeUILabel _localize_help;
  [SerializeField] LocalizeUILabel _localize_title;
  [SerializeField] ButtonObj _button_inherit;
  [SerializeField] ButtonObj _button_help;

  void Start()
  {
    web_view_ = GameSystem.instance.web_view_system;
    // game_system_ and web_view_ are set only here, so the push handlers depend on Start having
    // run.
    game_system_ = GameSystem.instance;
  }

  public void PushEntry() {
    StartCoroutine(entryCoroutine());
  }
  
  private IEnumerator entryCoroutine()
  {
    InheritSystem inherit_system = game_system_.inherit_system;

    // 通信
    inherit_system.entry();
    while (true) {
      if (inherit_system.is_end) {
        break;
      }
      yield return null;
    }
    yield return null;
  }

  public void PushInherit()
  {
    StartCoroutine(inheritCoroutine());
  }
  
  private IEnumerator inheritCoroutine()
  {
    InheritSystem inherit_system = game_system_.inherit_system;

    // 通信
    inherit_system.inherit();
    while (true) {
      if (inherit_system.is_end) {
        break;
      }
      yield return null;
    }
    yield return null;

    // Reports is_inherit only after is_end is true and one extra frame has passed.
    if (this.end_call_back_ != null) {
      this.end_call_back_(inherit_system.is_inherit);
    }
  }
  
  protected override void OnBackKey()
  {
    PushBackButton();
  }
  
  public void PushHelp()
  {
    web_view_.url_ = Seven.MakeWebViewURL("help/detail/?detail_id=99");
    web_view_.Open(true);
  }

  private void PushBackButton()
  {
    game_system_.sound_ctrl.PlaySE("se_co_0003");
    Close();
  }	

  // 登録用のポップアップを開く
  public void OpenEntry()
  {
    Debug.Log(this.GetType().ToString() + ".OpenEntry()");
    
    _button_localize_inherit.Key = "menu_inheriting_Registration";
    _button_localize_help.Key= "menu_inheriting_help";
    _localize_help.Key = "menu_inheriting_popup_text";
    _localize_title.Key = "menu_inheriting_popup_title";
    _button_inherit.function_name = "PushEntry";
    _button_help.function_name = "PushHelp";

    base.Open();
  }

  // 引き継ぎ用のポップアップを開く
  public void OpenInherit()
  {
    Debug.Log(this.GetType().ToString() + ".OpenInherit()");

    _button_localize_inherit.Key = "common_inherit_ok";
    _button_localize_help.Key= "menu_inheriting_help";
    _localize_help.Key = "common_inherit_popup_help";
    _localize_title.Key = "common_inherit_popup_title";
    _button_inherit.function_name = "PushInherit";
    _button_help.function_name = "PushHelp";

    base.Open();
  }

}
