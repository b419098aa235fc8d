/*
 * Opens one popup at a time from a pooled prefab chosen by the popup mode. It fills the header,
 * message, button labels and callbacks from a PopupParam, and returns the popup to the pool when
 * it closes. popup_ and window_ hold the open popup, and Despawn clears both before running the
 * parameter's end-animation callback. Start must run before OpenWindow, because it takes the pool
 * from GameSystem and creates the "Popup" tag used for spawning and despawning.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupSystem : MonoBehaviour  {
	private PopupParam popup_param_;
	[SerializeField]
	private List<Transform> prefab_list_;
	
	private PoolSystem pool_system_;
	
	MenuCommonPopup popup_ = null;
	private Transform window_;
	
	//-----------------------------------------------
	public Transform OpenWindow()
	{
		// Reuses the parameters stored last, whether they came from an earlier open or were set
		// through param_.
		return OpenWindow(popup_param_);
	}

	//-----------------------------------------------
	public Transform OpenWindow(PopupParam in_param)
	{
		// ポップアップ情報
		popup_param_ = in_param;
		// プレハブ取得
		window_ = pool_system_.Spawn("Popup", prefab_list_[(int)popup_param_.popup_mode_], Vector3.zero, new Quaternion(), this.transform);
		// The popup mode's integer value indexes prefab_list_, so the list order must follow the
		// PopupMode enum.
		popup_ = window_.GetComponent<MenuCommonPopup> ();

		if(popup_ == null)
		{
			Debug.LogError("Specified Prefab is not a Popup");
			return null;
		}

		// パラメータ設定
		SetParam(popup_param_);
		
		// 戻るボタン無効
		popup_.is_back_key_ = false;
		// 実行
		popup_.Open ();

		return window_;
	}
	
	//-----------------------------------------------
	private void SetParam (PopupParam in_param) {
		// ポップアップ情報
		popup_param_ = in_param;

		// ヘッダテキスト
		if (popup_param_.header_fixed_text_ != null)
		{
			popup_.SetFixedHeader(popup_param_.header_fixed_text_);
		}
		else
		{
			popup_.SetHeader(popup_param_.header_text_key_);
		}

		// メッセージ設定
		if (popup_param_.popup_fixed_text_ != null)
		{
			popup_.SetFixedMessage(popup_param_.popup_fixed_text_);
		}
		else
		{
			popup_.SetMessage(popup_param_.popup_text_key_);
		}

		// ボタンの種類
		if(in_param.popup_mode_ == PopupMode.ErrorSelect
		|| in_param.popup_mode_ == PopupMode.Select)
		{	
			string yes_text = "yes";
			// An empty or null key falls back to the default label, so passing string.Empty is the
			// same as leaving the key unset.
			if(popup_param_.yes_button_text_key_ != string.Empty && popup_param_.yes_button_text_key_ != null)
			{
				yes_text = popup_param_.yes_button_text_key_;
			}
			
			popup_.SetButtonText(yes_text);

			string no_text = "no";
			if(popup_param_.no_button_text_key_ != string.Empty && popup_param_.no_button_text_key_ != null)
			{
				no_text = popup_param_.no_button_text_key_;
			}
			
			popup_.SetBackButtonText(no_text);
		}
		else
		{
			// Modes other than Select and ErrorSelect get a single button, labelled with the ok
			// key or with "ok".
			string no_text = "ok";
			if(popup_param_.ok_button_text_key_ != string.Empty && popup_param_.ok_button_text_key_ != null)
			{
				no_text = popup_param_.ok_button_text_key_;
			}
			popup_.SetButtonText(no_text);
		}
		
		// コールバックの設定
		popup_.close_call_back_ = popup_param_.close_call_back_;
		popup_.no_call_back_ = popup_param_.no_call_back_;
		popup_.ok_call_back_ = popup_param_.ok_call_back_;
		
		// パネルと一緒に閉じる
		if(popup_param_.auto_close_)
		{
			// With auto_close_, each callback also calls Close, which closes the popup and then
			// despawns it. Close is appended after the copied callback, so it runs last; on a null
			// callback it becomes the only handler.
			popup_.close_call_back_ += Close;
			popup_.no_call_back_ += Close;
			popup_.ok_call_back_ += Close;
		}
	}

	//-----------------------------------------------
	public void Close () {

		if (popup_ == null) {
			Debug.LogWarning ("Popup is not open.");
			return;
		}

		popup_.Close (Despawn);
	}
	
	//-----------------------------------------------
	public void Close (WindowCallBack one_shot) {
		
		if (popup_ == null) {
			Debug.LogWarning ("Popup is not open.");
			return;
		}
		
		// The combined delegate calls Despawn before one_shot, so popup_ is already null when
		// one_shot runs.
		popup_.Close (Despawn + one_shot);
	}
	
	//-----------------------------------------------
	private void Despawn () {
		pool_system_.Despawn("Popup",window_);
		// Clearing these makes is_popup_open report false and turns a later Close into a warning
		// only.
		window_ = null;
		popup_ = null;
		
		// コールバック
		if (popup_param_.end_animation_call_back_ != null) {
			popup_param_.end_animation_call_back_();
		}
	}
	
	//-----------------------------------------------
	void Start () {
		pool_system_ = GameSystem.instance.pool_system;
		pool_system_.CreateTag("Popup");
	}
	
	public bool is_back_key {
		// Reads popup_ directly, so this is only valid while a popup is open.
		get { return popup_.is_back_key_; }
	}
	
	public bool is_popup_open {
		get { return popup_ != null; }
	}
	public PopupParam param_ {
		get { return popup_param_; }
		set { popup_param_ = value; }
	}
}
