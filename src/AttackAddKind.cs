/// <summary>
/// 追加攻撃の種類 (kNone for an ordinary attack, the default of MotionAttackData.add_kind)
/// </summary>
public enum AttackAddKind
{
	kNone,			//!< なし
	kCounter,		//!< 反撃
	kAddAttack,		//!< 追撃
}
