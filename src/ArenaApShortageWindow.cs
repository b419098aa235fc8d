/*
 * Shows a select popup about an arena shortage as soon as it is spawned. Each button plays the
 * matching arena sound and closes the popup, and the close callback picks the next menu state. OK
 * leads to "OK" or "Shop" depending on the user's paid gem count, while the other button leads to
 * "Back".
 */
using UnityEngine;
using System.Collections;

public class ArenaApShortageWindow : MonoBehaviour 
{
    [SerializeField] private MenuPrefabBase menu_base_;
    ArenaSoundManager arena_sound_;

    //------------------------------------
    // Private method.
    //------------------------------------
    private void OnSpawned()
    {
        StartCoroutine( PopupCoroutine() );
    }

    private IEnumerator PopupCoroutine()
    {
        bool popup_closed           = false;
        PopupSystem popup_system    = GameSystem.instance.popup_system;
        PopupParam popup_param      = new PopupParam
        {
            popup_mode_                 = PopupMode.Select,
            header_text_key_            = "arena_title_top",
            popup_text_key_             = "arena_ap_shortage",
            ok_call_back_               = () => { PushButtonOk(); },
            no_call_back_               = () => { PushButtonNg(); },
            end_animation_call_back_    = () => { popup_closed = true; }
        };
        // The parameters are set on the shared popup system before OpenWindow is called.
        popup_system.param_         = popup_param;
        popup_system.OpenWindow();

        while( popup_closed )
        {
            yield return null;
        }
    }

    void PopupClose()
    {
        PopupSystem popup_system    = GameSystem.instance.popup_system;
        popup_system.Close( PopupCloseEnd );
    }

    void PopupCloseEnd()
    {

    }

    private void PushButtonOk()
    {
        GameSystem game_system  = GameSystem.instance;
        // The sound manager is fetched from the arena system at press time rather than cached at
        // spawn.
        arena_sound_            = game_system.data_system.arena_system.arena_sound_manager;
        arena_sound_.PlaySESelect();
        PopupSystem popup_system    = GameSystem.instance.popup_system;
        popup_system.Close( PushButtonOkEnd );
    }

    private void PushButtonNg()
    {
        GameSystem game_system  = GameSystem.instance;
        arena_sound_            = game_system.data_system.arena_system.arena_sound_manager;
        arena_sound_.PlaySECancel();
        PopupSystem popup_system    = GameSystem.instance.popup_system;
        popup_system.Close( PushButtonNgEnd );
    }

    private void PushButtonOkEnd()
    {
        // Any paid gem count above 1 goes to "OK"; a count of 0 or 1 goes to "Shop".
        if( GameSystem.instance.data_system.user_param.pay_gem > 1 )
        {
            menu_base_.NextState( "OK" );
        }
        else
        {
            menu_base_.NextState( "Shop" );
        }
    }

    private void PushButtonNgEnd()
    {
        menu_base_.NextState( "Back" );
    }
}
