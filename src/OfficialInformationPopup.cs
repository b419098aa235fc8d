/*
 * Builds the information list on Start, opens with its y scale collapsed to 0, then waits for the
 * open animation to end. The back button and back key play a sound and close with an empty
 * callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OfficialInformationPopup : PopupBase 
{
  private const int grid_x = 360;
  private const int grid_y = 130;
  private const int max_rare = 6;

  [SerializeField]
  OfficialInformationList list_;

  public void Start()
  {
    list_.CreatePlate();

    transform.localScale = new Vector3(1, 0, 1);

    Open();

    StartCoroutine(Opened());
  }

  private IEnumerator Opened()
  {
    while (true)
    {
      if (_animation.isEnd())
      {
        break;
      }

      yield return null;
    }

    yield return null;
  }

  protected override void OnBackKey()
  {
    PushBackButton();
  }

  /// <summary>
  /// 戻るボタン
  /// </summary>
  public void PushBackButton()
  {
    GameSystem.instance.sound_ctrl.PlaySE("se_co_0003");
    Close(BackButtonCallBack);
  }

  private void BackButtonCallBack() 
  {
  }
}
