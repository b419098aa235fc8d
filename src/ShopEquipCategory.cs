/// <summary>
/// Memoria category of a shop or gacha item: its master id divided by 10000000.
/// </summary>
public enum ShopEquipCategory
{
	Costume	= 2,	//!< コスチューム(2xxxxxxx)
	Weapon	= 3,	//!< 武器(3xxxxxxx)
}
