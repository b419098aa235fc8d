/// <summary>
/// コンディションのターンを減らす時機 (ConditionParam.m_decrement_type, CharacterControl.UpdateBuffTurn)
/// </summary>
public enum DecrementType
{
	NONE,		//!< 被弾、効果発動時
	After,		//!< 行動後
}
