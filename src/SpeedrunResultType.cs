/// <summary>
/// スピードランの結果 (how the last speedrun battle ended: cleared, retired, or returned to the strategy menu).
/// </summary>
public enum SpeedrunResultType
{
	None,	//!< なし
	WIN,	//!< 勝利
	Retire,	//!< リタイア
	Return,	//!< 帰還
}
