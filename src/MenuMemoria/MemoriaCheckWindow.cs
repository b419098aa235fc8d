/*
 * Yes/no confirmation popup: OpenPopup clears both answer flags, collapses the window vertically
 * and opens it, and each button plays its sound and then closes the window.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MenuMemoria
{
  public class MemoriaCheckWindow : PopupBase
  {
    /// <summary>
    /// Each flag turns true only in a close-complete callback, so a caller polling them sees the
    /// answer only after the close finishes.
    /// </summary>
    public bool is_yes { get; private set; }
    public bool is_no { get; private set; }


    [SerializeField]
    private UILabel window_text_;

    public void OpenPopup(List<int> item_id)
    {
      is_yes = false;
      is_no = false;
      transform.localScale = new Vector3(1, 0, 1);
      Open(OnOpenComplete);
    }

    public void SetText(string text)
    {
      window_text_.text = text;
    }

    private void OnOpenComplete()
    {
      return;
    }
    private void OnYesCloseComplete()
    {
      is_yes = true;
    }
    private void OnNoCloseComplete()
    {
      is_no = true;
    }

    public void OnPushYes()
    {
      MemoriaSoundManager.PlaySeSelect();
      Close(OnYesCloseComplete);
    }
    public void OnPushNo()
    {
      MemoriaSoundManager.PlaySeCancel();
      Close(OnNoCloseComplete);
    }
  }
}
