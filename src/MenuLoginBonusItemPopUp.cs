/*
 * Shows a login-bonus reward popup with today's item icon and, when there is one, tomorrow's. Open
 * builds the icons and marks the last day when tomorrow's item id is 0. A tap goes to
 * PushTodayPopUp, which advances the adventure message controller and starts
 * OpenTomorrowItemWindow; that coroutine waits for the next message, then MoveNext slides the
 * window away. A later tap goes to PushTomorrowItemWindow, which closes the popup once the slide
 * and the message have both finished. The is_push_ flag stops repeated taps from advancing twice,
 * and the public is_end_ flag tells outside code that the popup has closed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SandboxNetwork;
using WebClient.Struct;

public class MenuLoginBonusItemPopUp : PopupBase 
{
    private bool is_push_ =false;
    private MenuMoveAnimation move_anim;

    public bool is_end_ = false;
    private bool is_last_day = false;

    [SerializeField]
    private Transform icon_parent_ = null;
    [SerializeField]
    private Transform tomorrow_icon_parent_ = null;
    [SerializeField]
    private Transform icon_prefab_ = null;
    
    private MenuLoginBonusIcon today_icon_;
    private MenuLoginBonusIcon tomorrow_icon_;

    private LoginBonusMain main_;

    void DebugLog( string in_text )
    {
    }

    public void Open( LoginBonusItemInfo item , LoginBonusItemInfo tomorrow_item )
    {
        CreateIcon(today_icon_ , icon_parent_ , item );
        // An item_id of 0 means there is no next-day reward, so the popup counts as the last day
        // and a tap closes it directly.
        if (tomorrow_item.item_id != 0)
        {
            CreateIcon(tomorrow_icon_, tomorrow_icon_parent_, tomorrow_item);
        }else{
            is_last_day = true;
        }
        Open();
    }
    void CreateIcon(MenuLoginBonusIcon bonus_icon_, Transform parent ,LoginBonusItemInfo item)
    {
        if (bonus_icon_ == null)
        {
            Transform spawn_tr = null;
            spawn_tr = GameSystem.instance.pool_system.Spawn("Menu", icon_prefab_, Vector3.zero, Quaternion.identity, parent);
            spawn_tr.localScale = Vector3.one;
            spawn_tr.localPosition = Vector3.zero;
            bonus_icon_ = spawn_tr.GetComponent<MenuLoginBonusIcon>();
            bonus_icon_.CreateIcon();
        }

        bonus_icon_.SetIcon(item, false);
    }
    
    void PushTodayPopUp()
    {
        DebugLog("MenuLoginBonusItemPopUp.PushTodayPopUp");
        main_ = MenuMainBase.current_scene_main as LoginBonusMain;

        // Taps are ignored while WaitStartMessage returns false, so nothing can advance before the
        // controller is ready.
        if ( main_.adv_ctrl_.WaitStartMessage() == false ){
            return;
        }
        
        // is_push_ is set once and never cleared here, so only the first accepted tap advances the
        // message and starts the coroutine.
        if( is_push_ == true )
        {
            return;
        }

        if( is_last_day == true )
        {
            PopUpWindowClose();
            return ;
        }

        {
            GameSystem.instance.sound_ctrl.PlaySE( "se_co_0001" );
            is_push_ = true;
            
            main_.adv_ctrl_.next();

            StartCoroutine(OpenTomorrowItemWindow());
        }
    }


    IEnumerator OpenTomorrowItemWindow()
    {
        // Waits on whatever NectMessage returns before starting the slide animation.
        yield return main_.adv_ctrl_.NectMessage();

        MoveNext();
    }

    void MoveNext()
    {
        GameSystem.instance.sound_ctrl.PlaySE( "se_co_0001" );

        // The animation component is added on each call; PushTomorrowItemWindow reads move_anim,
        // so it must not run before this method has run.
        move_anim = gameObject.AddComponent<MenuMoveAnimation>();
        move_anim.SetParam(0f, -1500f, 0);
        move_anim.SetSpeed(1.9f);
        move_anim.play();
    }

    void PushTomorrowItemWindow()
    {
        DebugLog("MenuLoginBonusItemPopUp.PushTomorrowItemWindow");

        // Each check returns early, so the popup only closes once the slide has ended and the
        // message has both ended and played; next() runs before the last two checks, so an early
        // tap still advances the message.
        if (move_anim.isEnd() == false){
            DebugLog("++++MenuLoginBonusItemPopUp.PushTomorrowItemWindow Not Move Anime!!");
            return;
        }
        if (main_.adventure_ctrl_ == null){
            DebugLog("++++MenuLoginBonusItemPopUp.PushTomorrowItemWindow Not adventure_ctrl_!!");
            return;
        }
        if ( main_.adv_ctrl_.IsMessage() == false ){
            DebugLog("++++MenuLoginBonusItemPopUp.PushTomorrowItemWindow Not Message!!");
            return;
        }

        main_.adv_ctrl_.next();
        if (main_.adventure_ctrl_.is_message_end == false){
            DebugLog("++++MenuLoginBonusItemPopUp.PushTomorrowItemWindow Message Not End!!");
            return;
        }
        if (main_.adventure_ctrl_.is_message_play == false){
            DebugLog("++++MenuLoginBonusItemPopUp.PushTomorrowItemWindow Message Not Play!!");
            return;
        }

        GameSystem.instance.sound_ctrl.PlaySE( "se_co_0001" );

        PopUpWindowClose();
    }

    void PopUpWindowClose( )
    {
        is_end_ = true;

        // Set before Close so the popup base can run it when closing; it switches the shared
        // button system Off.
        close_callback_ = (()=>{
            GameSystem.instance.button_system.state = ButtonState.Off;
        });

        Close();
    }
}
