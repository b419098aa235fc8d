/*
 * Registry of Common.UI.Button instances, which the buttons consult so that only one press and one
 * message happen at a time. LateUpdate resets send_button_ and recomputes push_button from whether
 * any registered button is pressed, so during the next Update both values describe the previous
 * frame.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.UI;

public class ButtonManager : MonoBehaviour {
  public UIButtonMessage pressed_button_;

  private bool         push_button_         = false;
  public bool          push_button{
    get{
      return push_button_;
    }
  }
  public bool          send_button_ = false;
  private List<Common.UI.Button> button_list_ =  new List<Common.UI.Button>( );

  public void LateUpdate() {
    push_button_                = false;
    send_button_ = false;
    foreach(Common.UI.Button button in button_list_) {
      if(button.is_pressed) {
        push_button_            = true;
        break;
      }
    }
  }
  public void AddButton(Common.UI.Button in_button){
    button_list_.Add(in_button);
  }
  public void RemoveButton(Common.UI.Button in_button){
    // Removes the first registered button with the same GameObject name, which need not be
    // in_button itself.
    Common.UI.Button    button  = GetButton( in_button.gameObject.name );
    if( button != null ){
      button_list_.Remove( button );
    }
  }
  public void AllRemoveButton(){
    button_list_.Clear();
  }
  public void PushButton( string object_name ){
    GetButton( object_name ).push( );
  }
  public Common.UI.Button GetButton( string object_name ){
    bool        logwarning  = true;
    // Returns the first name match; destroyed entries compare equal to null and are warned about
    // once per call.
    foreach( Common.UI.Button button in button_list_ ){
      if( button == null ){
        if(logwarning){
          Debug.LogWarning( "Missing button has been detected." );
          logwarning = false;
        }
      }else if( button.gameObject.name == object_name ){
        return button;
      }
    }
    return null;
  }
  public void ResetPressed(){
    push_button_                  = false;
    foreach(Common.UI.Button      button in button_list_) {
      button.is_pressed = false;
    }
  }

  public List<Common.UI.Button>      button_list{
    get{
      // Returns a copy, so callers can iterate while buttons are added or removed.
      return new List<Common.UI.Button>( button_list_ );
    }
  }
}
