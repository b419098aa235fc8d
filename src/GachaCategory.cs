/// <summary>
/// Kind of a gacha: the rare one paid in gems, the free one paid in friend points.
/// </summary>
public enum GachaCategory
{
	Rare_,	//!< レアガチャ
	Free_,	//!< フレンドガチャ
}
