/*
 * A confirmation popup for sending an item, showing its localized name. The Push handlers set isOK
 * before closing, and Close uses that flag to append ok_call_back or no_call_back after the
 * caller's one-shot callback. The back key acts as cancel.
 */
using UnityEngine;

/// <summary>
/// ポップアップ
/// </summary>
public class PresentSendPopup : PopupBase
{
	public int ItemID;

	[SerializeField]
	private LocalizeUILabel ItemNameText;

	private bool isOK = false;

	public override void Open()
	{
		ItemNameText.Key = "item_name_" + ItemID;

		_animation.init();

		// スケール初期化
		gameObject.transform.localScale = new Vector3(1f, 0f, 1f);
		// 基盤オープン
		base.Open();
	}

	public override void Close(WindowCallBack one_shot_on_close)
	{
		if(isOK)
		{
			// Delegate addition runs both callbacks in order; when either side is null, only the
			// other one runs.
			base.Close(one_shot_on_close + ok_call_back);
		}
		else
		{
			base.Close(one_shot_on_close + no_call_back);
		}
	}

	/// <summary>
	/// ポップアップのYESボタンを押したときに送られてくる処理
	/// </summary>
	public void PushOkButton()
	{
		isOK = true;
		GameSystem.instance.sound_ctrl.PlaySE("se_co_0001");

		Close(()=>
		{
			GameSystem.instance.button_system.back_key.enabled = false;
		}
		);
	}

	/// <summary>
	/// ポップアップのNOボタンを押したときに送られてくる処理
	/// </summary>
	public void PushCancelButton()
	{
		isOK = false;
		GameSystem.instance.sound_ctrl.PlaySE("se_co_0003");

		Close();
	}

	/// <summary>
	/// バックキーが押された際の処理
	/// </summary>
	protected override void OnBackKey()
	{
		PushCancelButton();
	}

	public WindowCallBack ok_call_back;
	public WindowCallBack no_call_back;
} // public class PresentSendPopup : PopupBase
