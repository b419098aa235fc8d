/*
 * A popup of menu buttons that forward to the parent ComprehensiveMenu, open web views or start
 * the JamCaller flow. Start wires each MenuCoordinationButton in button_list_ to ButtonCallBack.
 * ButtonCallBack matches the tapped button's name against button_name_ and starts the parent's
 * scene-change coroutine with the next_scene_ entry at the same index, so those two lists must
 * stay aligned. The buttons' colliders are turned off while a sub-flow is open and turned back on
 * by that flow's finish callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuCoordinationWindow : PopupBase
{
    private ComprehensiveMenu       window_;
    private GameSystem              game_system_;
    private WebViewSystem           web_view_;
    [SerializeField]
    private JamCaller               jam_caller_;
    [SerializeField]
    private List<Transform>         button_name_ = new List<Transform>();
    [SerializeField]
    private List<string>            next_scene_  = new List<string>();
    [SerializeField]
    private List<MenuCoordinationButton> button_list_ = new List<MenuCoordinationButton>();

    public void Start()
    {
        game_system_ = GameSystem.instance;
        web_view_   = game_system_.web_view_system;
        // window_ is taken from the parent transform, so this popup must sit directly under a
        // ComprehensiveMenu.
        window_ = transform.parent.GetComponent<ComprehensiveMenu>();

        foreach ( MenuCoordinationButton bt in button_list_ )
        {
            bt.call_back_ = ButtonCallBack;
        }
    }

    /// <summary>
    /// The empty override means PopupBase's Awake logic does not run for this popup.
    /// </summary>
    public override void Awake()
    {
    }

    void OnEnable()
    {
        transform.localScale    = Vector3.one;
        transform.localPosition = Vector3.one;
    }

    public void PushInformation()
    {
        Utility.OpenInformationWebView();
    }

    public void PushJamButton()
    {
        SetButtonActive( false );
        window_.SetBackButtonActive( false );
        // The same handler is passed for both outcomes, so the buttons and the back button come
        // back whichever way the flow ends.
        jam_caller_.OpenAgreementPopup( OnJamFlowFinished, OnJamFlowFinished );
    }

    void OnJamFlowFinished()
    {
        SetButtonActive( true );
        window_.SetBackButtonActive( true );
    }

    public void PushHelpButton()
    {
        web_view_.url_ = Seven.MakeWebViewURL("help/list/");
        web_view_.Open( true );
    }

    public void PushProfileButton()
    {
        window_.PushProfileButton( CloseProfileCallBack );
        SetButtonActive( false );
    }

    public void CloseProfileCallBack()
    {
        SetButtonActive( true );
        // Besides re-enabling the buttons, closing the profile puts the button system back into
        // the Popup state.
        GameSystem.instance.button_system.state = ButtonState.Popup;
    }

    public void PushOfficialInfoButton()
    {
        window_.PushOfficialInfoButton();
    }

    public void PushInheritanceButton()
    {
        window_.PushInheritanceButton();
    }

    public void PushOptionButton()
    {
        window_.PushOptionButton();
    }

    public void PushOther()
    {
        window_.PushOtherButton();
    }

    private void ButtonCallBack( string state )
    {
        // The flag is set before any matching happens, even when no name matches.
        GameSystem.instance.data_system.menu_system.is_buck_comprehensive_menu_ = true;
        for ( int i = 0; i < button_name_.Count; i++ )
        {
            if ( button_name_[ i ].name == state )
            {
                // Every matching index starts its own coroutine, so duplicate names would start
                // several.
                StartCoroutine( window_.ButtonCallBackCoroutine( next_scene_[i] ) );
            }
        }
    }

    private void SetButtonActive( bool active )
    {
        foreach ( MenuCoordinationButton bt in button_list_ )
        {
            bt.GetComponent<BoxCollider>().enabled = active;
        }
    }
}
