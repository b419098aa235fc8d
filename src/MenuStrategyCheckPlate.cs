/*
 * Fills a shop confirmation plate with the item's name, flavor text, icon and, when the item has a
 * buy limit, the remaining-count text.
 */
using UnityEngine;
using WebClient.Struct;

public class MenuStrategyCheckPlate : MonoBehaviour
{
	[SerializeField]
	private MenuCommonIcon item_icon_;

	[SerializeField]
	private UILabel item_name_;

	[SerializeField]
	private UILabel item_effect_;

	[SerializeField]
	private UILabel limit_label_;

	public void SetPlateData(StrategyShopData data)
	{
		string text = GameSystem.instance.text_manager.GetTextData("rest_number").text;
		// The shop id is used as a 1-based position into the cached product list: item_id 3 reads
		// shop_item_list[2]. Only the first entry of item_id is used below.
		ShopItemData shopItemData = GameSystem.instance.data_system.speedrun_system.menuGetProductListAPI.Response.shop_item_list[data.shop_data.item_id - 1];
		item_name_.text = GameSystem.instance.text_manager.GetTextData("menu_speedrun", "Item_" + shopItemData.item_id[0]).text;
		item_effect_.text = Seven.GetFlavor(shopItemData.item_id[0]);
		item_icon_.SetIcon(shopItemData.item_id[0]);
		// The "rest_number" text is formatted with limit_max_pay_count only when buy_limit_flg is
		// nonzero; otherwise the label is emptied.
		limit_label_.text = ((shopItemData.buy_limit_flg != 0) ? string.Format(text, shopItemData.limit_max_pay_count) : string.Empty);
	}
}
