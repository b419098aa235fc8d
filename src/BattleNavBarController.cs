using UnityEngine;

/// <summary>
/// バトルNavigationBarの表示制御を行う
/// </summary>
public class BattleNavBarController : BattleUIBase
{
	[SerializeField]
	private UILabel label_text_;

	/// <summary>
	/// 表示テキストを変更する
	/// </summary>
	/// <param name='text'>
	/// 設定したいテキストの文字列
	/// </param>
	public void SetText(string text)
	{
		label_text_.text = text;
	}
}
