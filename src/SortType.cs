/// <summary>
/// 並び替えの種類 (MenuSortPopup: buttons 1 to 8 are Rare to CriticalPower)
/// </summary>
public enum SortType
{
	None,			//!< なし
	Rare,			//!< レア度
	Lv,				//!< レベル
	HP,				//!< HP
	Atk,			//!< 攻撃
	Def,			//!< 防御
	Spd,			//!< 速さ
	CriticalRate,	//!< クリティカル率
	CriticalPower,	//!< クリティカルダメージ
}
