/*
 * Base pressable UI button that shrinks and shifts while held and registers with the shared
 * ButtonManager when spawned. OnPress accepts a press only when the button system allows state_
 * and either this button is already pressed or the manager found no pressed button at its last
 * LateUpdate. Every other event restores the saved scale and position. push() only reports whether
 * the state allows action; subclasses do the sending.
 */
using UnityEngine;
using Interface;
using System;

namespace Common.UI {
public class Button : UIButtonMessage {
  protected bool             is_pressed_         = false;

  protected ButtonSystem     button_system_;
  protected ButtonManager    button_manager_;

  public    ButtonSystem     button_system{
    get{
      return button_system_;
    }
  }

  [NonSerialized]
  public Vector3             org_scale = Vector3.one;
  protected Transform        cached_transform;
  protected Vector3          org_pos = Vector3.zero;
  public Vector3             press_button_scale_ = new Vector3( 0.9f , 0.9f , 0.9f );
  [SerializeField]
  protected Vector3          press_pos_ = Vector3.zero;
  [SerializeField]
  protected ButtonState      state_              = ButtonState.Normal;
  public ButtonState         state{
    get{
      return state_;
    }
    set{
      state_  = value;
    }
  }
  public bool                is_pressed{
    get{
      return is_pressed_;
    }
    set{
      is_pressed_   = value;
    }
  }

  public virtual void Awake( ) {
    button_system_          = GameSystem.instance.button_system;
    button_manager_         = GameSystem.instance.button_manager;
    cached_transform        = transform;
    // Captured once here, so a scale set later is replaced by this value on the next release.
    org_scale               = cached_transform.localScale;
  }

  public virtual void Start(){}
  public virtual void Update(){}

  public virtual void OnSpawned() {
    GameSystem.instance.button_manager.AddButton(this);
  }
  public void OnDespawned() {
    GameSystem.instance.button_manager.RemoveButton(this);
  }

  public virtual void OnPress ( bool isPressed ){
    // The position is taken on a press event only while the button is not pressed, so the release
    // restores the position seen before the press.
    if( !is_pressed_ ) org_pos = cached_transform.localPosition;
    if( isPressed &&
        button_system_ != null &&
        button_system_.isButtonState( state_ )
      ){
      // push_button comes from ButtonManager.LateUpdate, so while another button is held, a new
      // press here falls through and is undone.
      if( is_pressed_ || !button_manager_.push_button ){
        is_pressed_           = true;
        button_manager_.pressed_button_ = this;
        cached_transform.localScale  = press_button_scale_;
        cached_transform.localPosition  += press_pos_;
        return;
      }
    }
    cached_transform.localScale  = org_scale;
    cached_transform.localPosition = org_pos;
    is_pressed_             = false;
  }
  public virtual bool push(){return IsButtonState();}

  protected bool IsButtonState(){
    // A missing button system counts as allowed here, while OnPress needs one to accept a press.
    return button_system_ == null || button_system_.isButtonState( state_ );
  }
}
}
