/// <summary>
/// スキルの種類
/// </summary>
public enum SkillKind
{
	/// <summary>
	/// Values run 0 to 4 in this order; inserting a member shifts those after it.
	/// </summary>
	Normal,			//!< 通常攻撃
	Damage,			//!< ダメージスキル
	Efficacy,		//!< 効果スキル
	KizunaAttack,	//!< 絆技
	TargetChange,	//!< ターゲット変更
}
