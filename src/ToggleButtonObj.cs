/// <summary>
/// 切り替えボタン: a button that steps through its states (toggleIndex).
/// </summary>
public class ToggleButtonObj : Common.UI.ButtonObj
{
	public int toggleIndex = 0;		//!< 現在の状態
}
