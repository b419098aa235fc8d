/// <summary>
/// What a gacha button is paid with: the item kinds that GachaSystem gives its price_type_.
/// </summary>
public enum PriceType
{
	Gem		= (int)GameDefine.ITEM_KIND.ITEM_KIND_GEM,		//!< ジェム
	Friend	= (int)GameDefine.ITEM_KIND.ITEM_KIND_FRIEND,	//!< フレンドポイント
}
