/*
 * Drives one entry in the strategy shop list. SetPlate copies the purchase limit and price from
 * the server product list into the given StrategyShopData, then fills the name, icon, price and
 * remaining-count labels. It grays the plate out when the plate can't be bought. Pressing the
 * plate passes that data to the callback supplied by the owner. BuyItem adds to the bought count
 * after a purchase and rechecks the remaining limit. Graying out shows an overlay and disables the
 * collider, so the plate stops receiving presses.
 */
using UnityEngine;
using WebClient.Struct;

public class MenuStrategyShopPlate : MonoBehaviour {
	private StrategyShopPlateCallBack call_back_ = null;
	private StrategyMain main_ = null;
	private StrategyShopData data_ = null;
	private DictionaryStrategyShop item_ = null;

	[ SerializeField ]
	private MenuCommonIcon item_icon_ = null;
	[ SerializeField ]
	private UILabel limit_ = null;
	[ SerializeField ]
	private UILabel price_ = null;
	[ SerializeField ]
	private UILabel name_ = null;

	[ SerializeField ]
	private GameObject gray_out_ = null;
	[ SerializeField ]
	private BoxCollider collider_ = null;

	//============================================================
	//---------=プレートの要素をセットする=---------
	//============================================================
	public void SetPlate( StrategyShopData data, StrategyShopPlateCallBack call_back, StrategyMain main = null )
	{
		int max_hp = 0;
		int full_hp = 0;

		//メインの更新（引数で来た時のみ）
		if( main != null && main_ == null )
		{
			// Only the first non-null main is kept; a later call with null or with another main
			// leaves it unchanged.
			main_ = main;
		}

		//コールバックのセット
		call_back_ = call_back;

		//DictionaryからStrategyデータの取得
		DictionaryDataSystem dictionary_ = GameSystem.instance.data_system.dictionary_data_system;
		item_ = dictionary_.GetStrategyShopDictionary( data.shop_data.item_id );

		//購入上限の取得
		ShopItemData item = GameSystem.instance.data_system.speedrun_system.menuGetProductListAPI.Response.shop_item_list[ data.shop_data.item_id - 1 ];
		// Limit and price are overwritten from the product list every time the plate is set,
		// replacing whatever the data carried.
		data.shop_data.limit = item.limit_max_pay_count;
		data.shop_data.price = item.pay_count;

		//データのセット
		data_ = data;

		//名前
		name_.text = GameSystem.instance.text_manager.GetTextData( "menu_speedrun", "Item_" + item.item_id[ 0 ] ).text;

		//アイテムアイコン
		item_icon_.SetIcon( item.item_id[ 0 ] );

		//値段
		price_.text = item.pay_count.ToString();

		//購入可能
		limit_.text = item.buy_limit_flg == 0 ? string.Empty : "あと" + item.limit_max_pay_count.ToString() + "個購入可能";

		//全員のHPが満タンならグレーアウト
		if( item.item_id[ 0 ] == 71501030 && main_ != null )
		{
			// For the item whose first id equals this constant, the first loop counts all party
			// members and the second counts those at max HP; e.g. 5 of 5 grays out, 4 of 5 does
			// not. Parties with no members give 0 of 0, which also grays out. Without main_ this
			// check is skipped.
			foreach( StrategyPartyData party in main_.party_data_ )
			{
				max_hp += party.character_data_.Count;
			}

			foreach( StrategyPartyData party in main_.party_data_ )
			{
				foreach( StrategyCharacterData icon in party.character_data_ )
				{
					if( icon.now_hp_ == icon.max_hp_ )
					{
						full_hp++;
					}
				}
			}

			if( full_hp == max_hp )
			{
				GrayOut();
			}
		}

		//上限に達していたらグレーアウト（表示）
		if( item.limit_max_pay_count <= 0 )
		{
			GrayOut();
		}
	}
	//============================================================

	//============================================================
	//---------=アイテムを購入したらここ=---------
	//============================================================
	public void BuyItem( int index )
	{
		int count = 0;

		//購入個数をデータに反映
		data_.shop_data.buy_num += index;

		//残り購入可能数を確認
		count = GameSystem.instance.data_system.speedrun_system.menuGetProductListAPI.Response.shop_item_list[ data_.shop_data.item_id - 1 ].limit_max_pay_count;
		if( count <= 0 )
		{
			count = 0;
			GrayOut();
		}
	}
	//============================================================

	//============================================================
	//---------=押したときの処理=---------
	//============================================================
	public void PushPlate()
	{
		Debug.Log( item_.item_name );
		if( call_back_ != null )
		{
			call_back_( data_ );
		}
	}
	//============================================================

	//============================================================
	//---------=購入できないときにグレーアウトする=---------
	//============================================================
	public void GrayOut()
	{
		gray_out_.SetActive( true );
		collider_.enabled = false;
	}
	//============================================================
}
