/*
 * Obsolete long-press button that routes three events by SendMessage. A successful push sends
 * functionName_ to target_, a long press sends functionName_longTap_ to target_longTap_, and its
 * release sends functionName_longTapEnd_ to target_longTapEnd_; each target falls back to the
 * button's own GameObject. All three share the manager's send_button_ flag, so in a given frame
 * only the first of them goes out.
 */
using UnityEngine;
using Interface;
using Common.UI;

namespace Common.UI {
[System.Obsolete("If you need to catch \"long press\" message, use LongPressNotifier.cs instead.")]
public class ButtonMessageLongTap : ButtonSpriteLongTap {
  [SerializeField]
  GameObject                        target_;
  [SerializeField]
  GameObject                        target_longTap_;
  [SerializeField]
  GameObject                        target_longTapEnd_;
  [SerializeField]
  string                            functionName_          = string.Empty;
  [SerializeField]
  string                            functionName_longTap_  = string.Empty;
  [SerializeField]
  string                            functionName_longTapEnd_   = string.Empty;
  public override bool push(){
    bool                   result    = base.push();

    if( result ){
      Send( );
    }
    return result;
  }

  void Send() {
    if( string.IsNullOrEmpty( functionName_ ) )return;
    if( GameSystem.instance.button_manager.send_button_ )return;
    GameSystem.instance.button_manager.send_button_  = true;
    if( target_ == null ){
      target_                 = gameObject;
    }
    target_.SendMessage( functionName_ , gameObject ,SendMessageOptions.DontRequireReceiver );
  }

  public override void SendLongTap( ){
    if( functionName_longTap_ == string.Empty )return;
    if( GameSystem.instance.button_manager.send_button_ )
      return;
    GameSystem.instance.button_manager.send_button_  = true;
    if( target_longTap_ == null ){
      target_longTap_         = gameObject;
    }
    // Sent without options, so Unity's default requires a receiver, unlike the tap message.
    target_longTap_.SendMessage( functionName_longTap_ );
  }
  public override void SendLongTapEnd ( ){
    if( functionName_longTapEnd_ == string.Empty ){
      // With no end message configured, a release only clears the long-tap flag, so the next press
      // can fire again.
      EndLongTap();
      return;
    }
    if( GameSystem.instance.button_manager.send_button_ )
      return;
    GameSystem.instance.button_manager.send_button_  = true;
    if( target_longTapEnd_ == null ){
      target_longTapEnd_      = gameObject;
    }
    target_longTapEnd_.SendMessage( functionName_longTapEnd_ );
    // Clears the flag so the next press can fire a long tap again; if the send is skipped for an
    // already used frame, the flag stays set.
    EndLongTap();
  }
}
}
