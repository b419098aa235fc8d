using System;
using UnityEngine;

namespace Common.UI
{
  /// <summary>
  /// タブのボタン. Shows its selected or unselected text, and on a click tells its manager which
  /// tab it is and whether the tab may open (function_state).
  /// </summary>
  public class TabButtonObj : MonoBehaviour
  {
    [SerializeField]
    private LocalizeUILabel label_;

    private string unselected_key_ = string.Empty;
    private string selected_key_ = string.Empty;
    private int tab_id_;
    private Action<int, bool> callback_;
    private bool is_selected_;

    public bool function_state { get; set; }

    public bool isSelected
    {
      get { return is_selected_; }
      set
      {
        is_selected_ = value;
        label_.Key = is_selected_ ? selected_key_ : unselected_key_;
      }
    }

    public void SetLocalizeTextKeys(string unselected_key, string selected_key)
    {
      unselected_key_ = unselected_key;
      selected_key_ = selected_key;
      label_.Key = is_selected_ ? selected_key_ : unselected_key_;
    }

    public void SetCallback(int tab_id, Action<int, bool> callback)
    {
      tab_id_ = tab_id;
      callback_ = callback;
    }

    void OnClick()
    {
      if (callback_ != null)
        callback_(tab_id_, function_state);
    }
  }
}
