/// <summary>
/// 敵AIのターゲット優先ステータス (a digit of the enemy's AI id; DictionaryDataEnemyParam)
/// </summary>
public enum TargetPriorityState
{
	HP			= 1,	//!< HP
	ATTACK,				//!< 攻撃力
	DEFENSE,			//!< 防御力
	SPEED,				//!< 速さ
	ATTRIBUTE,			//!< 有利属性
}
