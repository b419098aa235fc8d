/// <summary>
/// アイコンの種類 (which detail window a common icon opens)
/// </summary>
public enum IconKind
{
	OTHER,		//!< その他
	MEMORIA,	//!< メモリア
	SKILL,		//!< スキル
	ITEM,		//!< アイテム
	SUMMON,		//!< 召喚獣
	Weapon,		//!< 武器
}
