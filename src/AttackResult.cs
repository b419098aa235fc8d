/// <summary>
/// 攻撃を受けた結果
/// </summary>
public enum AttackResult
{
	Hit,		//!< 命中
	Guard,		//!< ガード

	kDamage		= Hit,
}
