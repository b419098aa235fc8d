/*
 * Exposes a serialized button and its localized label, and passes each OnPush state to an optional
 * callback, which OnDespawned clears.
 */
using UnityEngine;
using System;
using Common.UI;

public class ButtonReferer : MonoBehaviour 
{
  [SerializeField]
  private ButtonObj button_obj_;
  [SerializeField]
  private LocalizeUILabel localizer_;
  public Action<bool> callback;  

  public ButtonObj button_obj 
  {
    get { return button_obj_; }
  }
  public LocalizeUILabel localizer 
  {
    get { return localizer_; }
  }
  public void OnPush(bool button_function_state)
  {
    if(callback != null)
      callback(button_function_state);
  }
  private void OnDespawned()
  {
    callback = null;
  }
}
