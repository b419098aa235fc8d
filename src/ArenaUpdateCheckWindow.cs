/*
 * Shows a popup offering a paid or a free arena reload, and locks the free one while a countdown
 * runs. On spawn it enables the paid button, enables or disables the free button from the arena
 * system's last_reload_time, fills the labels from text keys chosen by the player's combo, and
 * opens. Update polls last_reload_time each frame, redraws the countdown when it changes and
 * unlocks the free button when it reaches zero. Each button closes the window with a callback that
 * moves menu_base_ to a named state. The paid path first checks gems and, when they are short,
 * shows a shortage popup whose answer picks "Shop" or "Cancel".
 */
using UnityEngine;
using System.Collections;

public class ArenaUpdateCheckWindow : PopupBase
{
    bool flg_pay_ ;
    /// <summary>
    /// Gates PushRightButton and is kept in step with the free button's state by
    /// SetFreeReloadEnable.
    /// </summary>
    bool flg_wait_ok_ ;
    /// <summary>
    /// Last last_reload_time seen by Update, so the label is only redrawn on change; it starts at
    /// 0.
    /// </summary>
    long last_check_time_ ;
    /// <summary>
    /// Set by the shortage popup's OK or No callback and read by NoGemPopupCoroutine once that
    /// popup has finished closing.
    /// </summary>
    bool shop_ok_ ;

    [SerializeField]
    UILabel time_text_ = null ;
    [SerializeField]
    BoxCollider button_pay_col_ = null;
    [SerializeField]
    GameObject button_pay_obj_ = null;
    [SerializeField]
    GameObject button_pay_off_obj_ = null;
    [SerializeField]
    BoxCollider button_free_col_ = null;
    [SerializeField]
    GameObject button_free_obj_ = null;
    [SerializeField]
    GameObject button_free_off_obj_ = null;
    [SerializeField]
    UILabel text_ = null ;
    [SerializeField]
    UILabel left_button_text_ = null ;
    [SerializeField]
    UILabel right_button_text_ = null ;
    [SerializeField]
    MenuPrefabBase menu_base_ = null ;

    ArenaSoundManager arena_sound_ = null ;

   // Use this for initialization
    public override void Awake()
   {
        arena_sound_ = game_system.data_system.arena_system.arena_sound_manager ;
        base.Awake() ;
   }

    public void Start()
    {
        transform.localScale = new Vector3 (1, 1, 1);
    }
    
    protected override void OnSpawned()
    {
        base.OnSpawned();
        flg_pay_ = true ;
        button_pay_off_obj_.SetActive (true) ;
        button_pay_obj_.SetActive (true) ;
        button_pay_col_.enabled = true ;

        // A positive remaining time means the free reload is still cooling down.
        if (game_system.data_system.arena_system.last_reload_time > 0)
        {
            SetFreeReloadEnable (false);
        }
        else
        {
            SetFreeReloadEnable (true);
        }

        SetButtonText();
        SetTimeText();

        Open();
    }

    protected override void OnBackKey()
    {
        PushBackButton(); 
    }

    /// <summary>
    /// The off graphic is activated in both branches; only the live button object and its collider
    /// toggle, so the off graphic is what remains when the button is disabled.
    /// </summary>
    void SetFreeReloadEnable (bool enable)
    {
        if (enable)
        {
            flg_wait_ok_ = true ;
            button_free_off_obj_.SetActive (true) ;
            button_free_obj_.SetActive(true) ;
            button_free_col_.enabled = true ;
        }
        else
        {
            flg_wait_ok_ = false;
            button_free_off_obj_.SetActive (true) ;
            button_free_obj_.SetActive(false) ;
            button_free_col_.enabled = false ;
        }
    }
    
    void SetButtonText ()
    {
        // server data setup
        if (game_system.data_system.arena_system.self_data.combo > 0 )
        {
            SetText ("arena_pvp_reload_buff" );
            SetButtonLeft ("arena_pvp_reload_buff_pay" );
            SetButtonRight ("arena_pvp_reload_buff_free" );
        }
        else
        {
            SetText ( "arena_pvp_reload_rapid" ) ;
            SetButtonLeft ( "arena_pvp_reload_rapid_pay" ) ;
            SetButtonRight( "arena_pvp_reload_rapid_free" ) ;
        }
    }

    void SetTimeText ()
    {
        long sec = game_system.data_system.arena_system.last_reload_time ;
        // For example, 125 seconds gives 125/60 = 2 and 125%60 = 5, shown as 02:05 after the
        // prefix; 100 minutes or more prints three digits.
        int min_sec = (int)(sec / (long)60);
        int mod_sec = (int)(sec % (long)60);
        time_text_.text = "あと" + min_sec.ToString("D2")
                          + ":" + mod_sec.ToString("D2");
    }

    void Update ()
    {
        long current_time = game_system.data_system.arena_system.last_reload_time ;

        // Does nothing while both values are zero, but once a positive time has been seen, the
        // final drop to zero still passes and re-enables the free button.
        if (current_time > 0 || last_check_time_ > 0)
        {
            if (last_check_time_ != current_time)
            {
                SetTimeText ();
                if (current_time == 0)
                {
                    SetFreeReloadEnable (true);
                }

                // Storing the value stops repeat redraws until it changes again.
                last_check_time_ = current_time ;
            }
        }
    }
    
    void SetText(string in_key)
    {
        TextManager text_manager = game_system.text_manager;
        text_.text = text_manager.GetTextData(in_key).text;
    }
    void SetButtonLeft(string in_key)
    {
        TextManager text_manager = game_system.text_manager;
        left_button_text_.text = text_manager.GetTextData(in_key).text;
    }
    void SetButtonRight(string in_key)
    {
        TextManager text_manager = game_system.text_manager;
        right_button_text_.text = text_manager.GetTextData(in_key).text;
    }

    public
    void PushLeftButton ()
    {
        // Taps are ignored unless the flag is set; OnSpawned sets it to true.
        if (flg_pay_)
        {
            arena_sound_.PlaySESelect();
            // The follow-up work goes to Close as a callback rather than running here.
            Close (new WindowCallBack (LeftButtonCallBack));
        }
    }

    public
    void PushRightButton ()
    {
        if (flg_wait_ok_)
        {
            arena_sound_.PlaySESelect();
            Close (new WindowCallBack (RightButtonCallBack));
        }
    }

    public
    void PushBackButton()
    {
        arena_sound_.PlaySECancel();
        Close (new WindowCallBack (BackButtonCallBack));
    }

    
    void LeftButtonCallBack ()
    {
        // Both flags are set before the gem check, so they stay set even when the player turns out
        // to lack gems.
        game_system.data_system.arena_system.flg_paid_update = true ;
        game_system.data_system.arena_system.reload_status = true ;
        // ジェム足りてるか？
        if (game_system.data_system.arena_system.gem >= 10)
        {
            menu_base_.NextState ("Pay") ;
        }
        else
        {
            StartCoroutine(NoGemPopupCoroutine());
        }
    }

    IEnumerator NoGemPopupCoroutine()
    {
        bool popup_closed = false;
        PopupSystem popup_system = GameSystem.instance.popup_system;
        PopupParam popup_param = new PopupParam()
        {
            popup_mode_ = PopupMode.Select,
            header_text_key_ = "arena_gem_shortage_title",
            popup_text_key_ = "arena_gem_shortage",
            ok_call_back_ = () => { NoGemOkPopupClose(); }, // ジェムショップへ
            no_call_back_ = () => { NoGemNoPopupClose(); },
            end_animation_call_back_ = () => { popup_closed = true; },
        };
        popup_system.param_ = popup_param;
        popup_system.OpenWindow();
        // Yields a frame at a time until the popup's end-animation callback fires, so the OK or No
        // callback has set shop_ok_ before it is read below.
        while (!popup_closed)
        {
            yield return null;
        }
        if (shop_ok_)
        {
            // Selects the gem payment shop before switching to the "Shop" state.
            GameSystem.instance.data_system.menu_system.select_shop_manage_id_ = ManageShopIDs.Payment_Gem;
            menu_base_.NextState("Shop");
        }
        else
        {
            menu_base_.NextState("Cancel");
        }
    }

    void NoGemOkPopupClose()
    {
        PopupSystem popup_system = GameSystem.instance.popup_system;
        shop_ok_ = true;
        popup_system.Close();
    }

    void NoGemNoPopupClose()
    {
        PopupSystem popup_system = GameSystem.instance.popup_system;
        shop_ok_ = false;
        popup_system.Close();
    }

    void RightButtonCallBack ()
    {
        // Only the paid flag is cleared here, and reload_status is left as it was.
        game_system.data_system.arena_system.flg_paid_update = false ;
            menu_base_.NextState ("Free") ;
    }
    
    void BackButtonCallBack ()
    {
        // Also reached through the back key, via OnBackKey and PushBackButton.
        menu_base_.NextState ("Cancel") ;
    }
}
