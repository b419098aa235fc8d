/// <summary>
/// オートスキルの対象 (the hundreds digit of a target code below 1000, as in
/// GameDefine.AUTO_SKILL_TARGET_TYPE; AbilityController.CheckAbilityTargetType)
/// </summary>
public enum ABILITY_PARAM_TARGET
{
	kPARTY_WEAPON		= 1,	//!< 武器種の味方
	kPARTY_ATTRIBUTE	= 2,	//!< 属性の味方
	kPARTY_ALL			= 3,	//!< 味方全体
	kSELF				= 4,	//!< 自分
	kSELF_ATTACK		= 5,	//!< 自分が攻撃対象の時
	kENEMY_ALL			= 6,	//!< 敵全体
}
