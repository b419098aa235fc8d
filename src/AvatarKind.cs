/// <summary>
/// アバターの種類: its name is the asset bundle folder of the avatar's model (AvatarEquipmentClass).
/// </summary>
public enum AvatarKind
{
	Character,	//!< キャラクター
	Weapon,		//!< 武器
	Enemy,		//!< 敵
}
