/// <summary>
/// 不屈の発動状態
/// A character starts at NON, which is the not-yet-played state that BattleEffectControl reads
/// as kNotPlayed.
/// </summary>
public enum GutsFlagsKind
{
	NON,				//!< 未発動
	kPlayed,			//!< 発動済み
	kInability,			//!< 使用不可

	kNotPlayed		= NON,
}
