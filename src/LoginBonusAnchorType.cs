/// <summary>
/// The login bonus scene's anchors (LoginBonusMain.anchor_list_): the window's icons go under the same anchor as
/// the window and its item popup.
/// </summary>
public enum LoginBonusAnchorType
{
	ANCHOR_TYPE_WINDOW_ICON = 5,	//!< ウィンドウのアイコン
}
