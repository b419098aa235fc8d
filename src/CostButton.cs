/*
 * Sets up a button that shows a cost icon and a required amount, and passes the button's push
 * state to a callback supplied by the caller.
 */
using UnityEngine;
using System;
using Common.UI;
using static DataSystem;

public class CostButton : CommonCostUI
{
  [SerializeField]
  private LocalizeUILabel text_localizer_;
  [SerializeField]
  private UISprite cost_sprite_;
  [SerializeField]
  private ExternalizedUILabel cost_num_label_;
  [SerializeField]
  private ButtonObj button_;

  public LocalizeUILabel text_localizer{ get { return text_localizer_; } }
  
  /// <summary>
  /// Enables the button only when item data exists for the kind and its count is at least
  /// need_value. For example, holding 5 with a need of 10 disables it, and so does having no item
  /// data at all.
  /// </summary>
  public void Initialize(
    Action<bool> callback, 
    CostKind kind, 
    int need_value)
  {
    UserParam user_param = GameSystem.instance.data_system.user_param;
    
    UserItemParam item_param = user_param.get_item_data((int)kind);

    var button_state 
      = item_param != null && item_param.item_count >= need_value;

    Initialize(callback, kind, need_value, button_state);
  }

  /// <summary>
  /// Takes the enabled state directly instead of checking holdings.
  /// </summary>
  public void Initialize(
    Action<bool> callback, 
    CostKind kind,
    int need_value, 
    bool forced_function_state)
  {
    cost_sprite_.spriteName = GetSpriteName(kind);
    cost_num_label_.text = need_value.ToString();

    button_.function_state = forced_function_state;
    callback_ = callback;
  }
  private Action<bool> callback_;
  /// <summary>
  /// Clears the callback so pushes are ignored until Initialize sets a new one.
  /// </summary>
  private void OnSpawned()
  {
    callback_ = null;
  }
  private void OnPush(bool function_state)
  {
    if(callback_ == null)
      return;
    callback_(function_state);
  }
}
