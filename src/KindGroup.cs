/// <summary>
/// 敵の種類のグループ (the seventh digit of an enemy's instance id, CharacterParam.GetKindGroup);
/// Boss is the group of bosses with a human model.
/// </summary>
public enum KindGroup
{
	Boss	= 3,	//!< ボス(人型)
}
