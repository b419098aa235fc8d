using UnityEngine;

/// <summary>
/// メニューのドラッグスクロール (the drag handler of a menu list's plates and icons: hands their drags on
/// to the list's scroll view). state_ is the button group of the icon it sits on.
/// </summary>
public class MenuDragScrollView : UIDragScrollView
{
	public ButtonState state_ = ButtonState.Normal;	//!< ボタンの状態
}
