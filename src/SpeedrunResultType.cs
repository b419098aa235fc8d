/// <summary>
/// スピードランの結果 (how the last speedrun battle ended: retired, returned to the strategy menu, or
/// neither). A sortie sets None and only a retire or a return changes it, so a battle that ends
/// otherwise was won: WIN is None.
/// </summary>
public enum SpeedrunResultType
{
	None,			//!< なし
	WIN = None,		//!< 勝利
	Retire,			//!< リタイア
	Return,			//!< 帰還
}
