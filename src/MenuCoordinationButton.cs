/*
 * A menu button with a changeable sprite. Push plays a sound effect and reports the button's
 * GameObject name to call_back_.
 */
using UnityEngine;
using System;

public class MenuCoordinationButton : MonoBehaviour
{
    [SerializeField]
    private UISprite                    icon_sprite_;
    public Action<string>               call_back_;

    public void SetButtonSprite( string name )
    {
        icon_sprite_.spriteName = name;
    }

    public void Push()
    {
        // If no callback is assigned, Push does nothing, not even the sound.
        if ( call_back_ != null )
        {
            GameSystem.instance.sound_ctrl.PlaySE( "se_co_0002", false );
            call_back_( gameObject.name );
        }
    }
}
