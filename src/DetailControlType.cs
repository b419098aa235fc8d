/// <summary>
/// 詳細ウィンドウを開く操作
/// </summary>
public enum DetailControlType
{
	ByTap,			//!< タップ
	ByLongPress,	//!< 長押し
	Both,			//!< 両方
}
