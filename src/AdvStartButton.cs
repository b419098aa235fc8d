/*
 * Relays a press of a start button to a single stored AdvStartCallBack, and disables the button's
 * box collider first so the press cannot repeat while the callback runs.
 */
using UnityEngine;
using Common.UI;

public class AdvStartButton : ButtonObj
{
    //---------------------------------------
    // Public member.
    //---------------------------------------
    public BoxCollider box_collider_;

    //---------------------------------------
    // Private member.
    //---------------------------------------
    AdvStartCallBack call_back_;

    //---------------------------------------
    // Public method.
    //---------------------------------------
    // コールバックの設定.
    public void SetCallBuck( AdvStartCallBack call_back )
    {
        call_back_ = call_back;
    }

    // ボタン押下の通知部分.
    public void PushStartButton()
    {
        // With no callback set, the press is ignored and the collider stays enabled; nothing here
        // turns the collider back on after a press.
        if( call_back_ != null )
        {
            EnableCollider( false );
            call_back_();
        }
    }

    // プレートの当たり判定を可能不可.
    public void EnableCollider( bool value ) { this.box_collider_.enabled = value; }
}
