/// <summary>
/// 属性 (one below GameDefine.MASTER_ELEMENT; also the index of AttributeResistParameter.Attribute_resist)
/// </summary>
public enum Attribute
{
	Non,		//!< 無属性
	Fire,		//!< 火
	Water,		//!< 水
	Wind,		//!< 風
	Shine,		//!< 光
	Dark,		//!< 闇

	None		= Non,
}
