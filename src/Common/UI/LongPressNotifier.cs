using UnityEngine;

namespace Common.UI {
  /// <summary>
  /// 長押し通知. Held down for intervalTime_ seconds while its button group (state_) may act, it
  /// sends functionName_ to target_ (this object when none is set), once a press.
  /// </summary>
  public class LongPressNotifier : MonoBehaviour {
    public ButtonState    state_          = ButtonState.Normal;
    [SerializeField]
    GameObject            target_;
    [SerializeField]
    string                functionName_   = string.Empty;
    [SerializeField]
    float                 intervalTime_   = 0.5f;

    bool                  is_pressed_     = false;
    bool                  is_sent_        = false;
    float                 press_time_;

    void OnPress( bool is_pressed ){
      is_pressed_   = is_pressed;
      is_sent_      = false;
      press_time_   = Time.realtimeSinceStartup;
    }

    void Update(){
      if( !is_pressed_ || is_sent_ || press_time_ + intervalTime_ > Time.realtimeSinceStartup ){
        return;
      }
      is_sent_ = true;
      if( string.IsNullOrEmpty( functionName_ ) || !GameSystem.instance.button_system.isButtonState( state_ ) ){
        return;
      }
      if( target_ == null ){
        target_ = gameObject;
      }
      target_.SendMessage( functionName_, gameObject, SendMessageOptions.DontRequireReceiver );
    }
  }
}
