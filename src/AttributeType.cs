/// <summary>
/// スキルの属性判定 (cast from the server's element_id, numbered as GameDefine.MASTER_ELEMENT:
/// any value but Attacker is that element, one above Attribute)
/// </summary>
public enum AttributeType
{
	Attacker,	//!< 攻撃者の属性
}
