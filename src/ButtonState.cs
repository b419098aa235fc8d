global using ButtonState = Common.UI.ButtonState;

namespace Common.UI
{
	/// <summary>
	/// ボタンの状態 (the group a button belongs to; ButtonSystem.state lets only that group act).
	/// All is every group, Non is none; Lua scripts give the state by its number.
	/// </summary>
	public enum ButtonState
	{
		Normal,		//!< 通常
		Window,		//!< ウィンドウ
		Popup,		//!< ポップアップ
		Tutorial,	//!< チュートリアル
		Off,		//!< 全て無効
		All,		//!< 全て
		Non,		//!< なし
	}
}
