/// <summary>
/// One shop entry: dictionary item data plus its display text.
/// </summary>
public class StrategyShopData {
	public string flavor_text_ = string.Empty;	//説明文
	public int buy_num;
	public DictionaryStrategyShop	shop_data;	//倉庫の中の商品
}
