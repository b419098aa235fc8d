using UnityEngine;

namespace Common.UI {
/// <summary>
/// A button that, when tapped while its group may act (push), sends functionName_ to target_ with
/// its function_state: true when what it stands for may run, false when the receiver should tell
/// the player why not.
/// </summary>
public class ButtonObj : Button, IButtonSound {
  [SerializeField]
  public GameObject                        target_;
  [SerializeField]
  public string                            functionName_       = string.Empty;
  [SerializeField]
  private string                           sound_on_push_      = string.Empty;

  public bool                              function_state      = true;	//!< 機能が使えるか

  public string function_name{
    get{
      return functionName_;
    }
    set{
      functionName_     = value;
    }
  }

  public string sound_on_push{
    get{
      return sound_on_push_;
    }
    set{
      sound_on_push_    = value;
    }
  }

  new void OnClick(){
    push( );
  }

  public override bool push(){
    bool                   result    = base.push();

    if( result ){
      if( !string.IsNullOrEmpty( sound_on_push_ ) ){
        GameSystem.instance.sound_ctrl.PlaySE( sound_on_push_ );
      }
      Send( );
    }
    return result;
  }

  new void Send() {
    if( string.IsNullOrEmpty( functionName_ ) ){return;}
    if( target_ == null ){
      target_           = gameObject;
    }
    // One button message a frame, as ButtonMessage sends; ButtonManager clears the flag in
    // LateUpdate.
    if( GameSystem.instance.button_manager.send_button_ == true ){return;}
    GameSystem.instance.button_manager.send_button_  = true;
    target_.SendMessage( functionName_ , function_state , SendMessageOptions.DontRequireReceiver );
  }
}
}
