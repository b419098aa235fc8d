/// <summary>
/// キャラの大まかな種別 (CharacterControl.SimpleKind)
/// </summary>
public enum CharacterSimpleKind
{
	kNone,		//!< なし
	kPlayer,	//!< 味方
	kEnemy,		//!< 敵
	kMe,		//!< 自分
}
