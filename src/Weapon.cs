/// <summary>
/// 武器種 (numbered as GameDefine.MASTER_WEAPON_TYPE)
/// </summary>
public enum Weapon
{
	LargeSword		= 1,	//!< 大剣
	Katana			= 2,	//!< 刀
	Spear			= 3,	//!< 槍
	Hammer			= 4,	//!< 槌
	Knuckle			= 5,	//!< 鈍器
	TwoHandGun		= 6,	//!< 銃
}
