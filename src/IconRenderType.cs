/// <summary>
/// コンディションアイコンに添える数値の種類
/// </summary>
public enum IconRenderType
{
	TURN,			//!< 残りターン
	POWER,			//!< 効果量
	/// <summary>
	/// The same amount as POWER, shown only without the symbol.
	/// </summary>
	POWER_SIMPLE,	//!< 効果量(記号なし)
	COUNT,			//!< 回数
}
