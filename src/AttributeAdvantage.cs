/// <summary>
/// 属性の有利不利
/// </summary>
public enum AttributeAdvantage
{
	Apposition,		//!< 等倍
	Advantageous,	//!< 有利
	Disadvantage,	//!< 不利
	Healing,		//!< 回復

	/// <summary>
	/// An alias, so normal and Apposition are the same value, 0.
	/// </summary>
	normal			= Apposition,
}
