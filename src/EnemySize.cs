/// <summary>
/// 敵サイズ (ordered: the largest of a party decides the layout and cameras)
/// </summary>
public enum EnemySize
{
	SMALL,		//!< 小
	MIDDLE,		//!< 中
	LARGE,		//!< 大
	LL,			//!< 特大

	kMiddle		= MIDDLE,
	Large		= LARGE,
	kBig		= LARGE,
}
