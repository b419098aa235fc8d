/*
 * Obsolete long-press variant of Button. OnPress stores the press time, and Update calls
 * SendLongTap once when the button is still pressed, intervalTime_ has passed and the state allows
 * it. longtap_flag_ blocks repeats until EndLongTap clears it, and a release while the flag is set
 * calls SendLongTapEnd. The rest of the press handling mirrors Button.OnPress.
 */
using UnityEngine;

namespace Common.UI {
  [System.Obsolete("If you need to catch \"long press\" message, use LongPressNotifier.cs instead.")]
	public class ButtonLongTap : Button {
    [SerializeField]
    private float       intervalTime_ = 0.5f;
    float firstTapTime_;
    protected bool      longtap_flag_ = false;

    public override void Update(){
      if( longtap_flag_ == false && is_pressed_ == true && IsLongTap() == true && IsButtonState() ){
        longtap_flag_ = true;
        SendLongTap();
      }
    }
    public virtual void SendLongTap(){
    }
    public virtual void SendLongTapEnd(){
    }


    bool IsLongTap(){
      // For example, a press at 10.0 with the default 0.5 gives true from just after 10.5.
      if( firstTapTime_ + intervalTime_ < Time.realtimeSinceStartup ){
        return true;
      }
      return false;
    }
    public bool IsLongTapExecuting(){
      return longtap_flag_;
    }
    public void EndLongTap(){
      // A release alone does not clear the flag; subclasses call this, as ButtonMessageLongTap
      // does.
      longtap_flag_       = false;
    }

    public override void OnPress ( bool isPressed ){
      if( isPressed ){
        firstTapTime_     = Time.realtimeSinceStartup;
      }else if( longtap_flag_ ){
        SendLongTapEnd();
      }

      if( !is_pressed_ ){
        org_pos           = gameObject.transform.localPosition; 
      }
      if( isPressed &&
        button_system_ != null &&
        button_system_.isButtonState( state_ )
      ){
        if( is_pressed_ || !GameSystem.instance.button_manager.push_button ){
          is_pressed_       = true;
          GameSystem.instance.button_manager.pressed_button_ = this;
          gameObject.transform.localScale = press_button_scale_; 
          gameObject.transform.localPosition += press_pos_;
          return;
        }
      }
      gameObject.transform.localScale = org_scale;
      gameObject.transform.localPosition = org_pos;
      is_pressed_       = false;
    }
	}
}
