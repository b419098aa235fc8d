/*
 * Pause popup for the adventure part of a quest. It starts at zero height, and its sound popup is
 * kept active but parked off to the side. The back button closes this popup and then runs
 * callBack_backbutton. The sound button closes it and opens the sound popup in the centre in
 * ADVENTURE mode.
 */
using System;

using UnityEngine;

/// <summary>
/// クエスト　旅　中断メニューポップアップ
/// </summary>
public class QuestAdvMainMenu : PopupBase 
{
	/// <summary>
	/// コールバック
	/// </summary>
	public System.Action		callBack_backbutton;

    [SerializeField]
    private QuestMenuSoundPopup sound_popup_;

	/// <summary>
	/// 開始処理
	/// </summary>
	void Start()
	{
		// Zero Y scale keeps the popup invisible until it is opened.
		transform.localScale 				= new Vector3( 1.0f, 0.0f, 1.0f );

        sound_popup_.gameObject.SetActive(true);
        // Moved 3000 units aside rather than deactivated, so OnSoundButton only needs to move it
        // back to the origin.
        sound_popup_.transform.localPosition = new Vector3(3000.0f, 0.0f, 0.0f);
    }

	/// <summary>
	/// オープン処理
	/// </summary>
	public override void Open()
	{
		base.Open();
	}

    public void OnPushBackButton()
    {
        // The callback runs from OnCloseEnd, after the close finishes.
        Close(new WindowCallBack(OnCloseEnd));
    }

    public void OnCloseEnd()
    {
        // コールバックが登録されていれば実行し
        if (callBack_backbutton != null)
        {
            callBack_backbutton();
        }
    }

    /// <summary>
    /// OPTIONボタンコールバック
    /// </summary>
    public void OnSoundButton()
    {
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0001");

        Close();

        sound_popup_.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        sound_popup_.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
        sound_popup_.Open(QuestMenu.ScenType.ADVENTURE);
    }
}
