using System;

/// ストラテジーショップ辞書データ
[Serializable]
public class DictionaryStrategyShop
{
	public int		id			= 0;				//!< ID
	public int		item_id		= 0;				//!< 商品ID
	public string	item_name	= string.Empty;		//!< 商品名
	public int		num			= 0;				//!< 個数
	public int		price		= 0;				//!< 価格
	public int		limit		= 0;				//!< 購入上限
	/// <summary>
	/// Purchases so far, set beside limit; e.g. limit 5 with buy_num 2 leaves 3 to buy.
	/// </summary>
	public int		buy_num		= 0;				//!< 購入数
}
