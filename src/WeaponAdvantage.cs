/// <summary>
/// 武器の相性
/// </summary>
public enum WeaponAdvantage
{
	Apposition,		//!< 等倍
	Advantageous,	//!< 有利
}
