/*
 * Serializable set of popup settings: mode, header and body text as fixed strings or localization
 * keys, button label keys and window callbacks. It holds public fields only, with no logic.
 */
using System;

[Serializable]
public class PopupParam
{
	public PopupMode popup_mode_ = default(PopupMode);

	//自動で閉じるかどうか。OKを押すのを待たない
	public bool auto_close_ = false;

	//文字列指定。指定するとパラメーターよりも優先される
	public string popup_fixed_text_;

	//Ｌｏｃａｌｉｚｅ用のキー
	public string popup_text_key_;

	//文字列指定。指定するとパラメータよりも優先される
	public string header_fixed_text_;

	//Ｌｏｃａｌｉｚｅ用のキー
	public string header_text_key_;

	public string ok_button_text_key_;

	public string yes_button_text_key_;

	public string no_button_text_key_;

	/// <summary>
	/// The callbacks default to null.
	/// </summary>
	public WindowCallBack ok_call_back_ = null;

	public WindowCallBack no_call_back_ = null;

	public WindowCallBack close_call_back_ = null;

	public WindowCallBack end_animation_call_back_ = null;
}
