/*
 * Button that, when push() succeeds, sends functionName_ by SendMessage to target_, or to its own
 * GameObject when none is set, passing that GameObject as the argument.
 */
using UnityEngine;
using Common.UI;

namespace Common.UI {
public class ButtonMessage : ButtonSprite {
  [SerializeField]
  public GameObject                        target_;
  [SerializeField]
  public string                            functionName_       = string.Empty;

  public override bool push(){
    bool                   result    = base.push();

    if( result ){
      Send( );
    }
    return result;
  }

  void Send() {
    if( string.IsNullOrEmpty( functionName_ ) ){return;}
    if( target_ == null ){
      target_           = gameObject;
    }
    // send_button_ is reset in ButtonManager.LateUpdate, so among these buttons at most one
    // message goes out per frame.
    if( GameSystem.instance.button_manager.send_button_ == true ){return;}
    GameSystem.instance.button_manager.send_button_  = true;
    target_.SendMessage( functionName_ , gameObject , SendMessageOptions.DontRequireReceiver );
  }
}
}
