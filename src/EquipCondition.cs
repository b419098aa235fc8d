/// <summary>
/// 仮の装備品の条件 (flags: which values a shown equipment takes at their maximum)
/// </summary>
[System.Flags]
public enum EquipCondition
{
	rare			= 1 << 0,	//!< レア度
	level			= 1 << 1,	//!< レベル
	rack			= 1 << 2,	//!< ラック
	skill_level_	= 1 << 3,	//!< スキルレベル
}
