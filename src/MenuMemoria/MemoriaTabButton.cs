/*
 * Tab button that fills its name and info labels with text looked up by key, and can call
 * callback_tap with its own tab index directly.
 */
using UnityEngine;

namespace MenuMemoria
{
  public class MemoriaTabButton : TabController
  {
    [SerializeField]
    [Header("Memoria")]
    private UILabel tab_name_;
    [SerializeField]
    private UILabel tab_info_;
    [SerializeField]
    private GameObject not_open_plate_;

    public void SetName(string key)
    {
      // A key with no entry or with empty text leaves the label as it was.
      string txt = GetKeyText(key);
      if (string.IsNullOrEmpty(txt))
      {
        return;
      }
      tab_name_.text = txt;
    }
    public void SetFlavor(string key)
    {
      string txt = GetKeyText(key);
      if (string.IsNullOrEmpty(txt))
      {
        return;
      }
      tab_info_.text = txt;
    }

    private string GetKeyText(string key)
    {
      TextManager text_manager = GameSystem.instance.text_manager;
      TextManager.TextData item = text_manager.GetTextData(key);
      if (item == null)
      {
        return string.Empty;
      }
      return item.text;
    }

    private void CallOnPushDirect()
    {
      callback_tap(tab_index_);
    }
  }
}
