/*
 * Requests the product list for the shop id held in manage_shop_id, switching buttons off first,
 * and keeps the returned item and shop lists for callers.
 */
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography;
using System.Xml.Serialization;

using WebClient;
using WebClient.API.shop;
public class getProductListAPI : MenuAPIBase<getProductListResponse, WebClient.API.shop.getProductListAPI>
{
	private int manage_shop_id_;
	private List<WebClient.Struct.ShopItemData> item_data_ = new List<WebClient.Struct.ShopItemData>();
	private List<WebClient.Struct.ShopListData> shop_data_ = new List<WebClient.Struct.ShopListData>();

	public getProductListAPI() : base ()
	{
	}

	public List<WebClient.Struct.ShopItemData> item_data
	{
		get { return item_data_; }
		set { item_data_ = value; }
	}

    public List<WebClient.Struct.ShopListData> shop_data
    {
        get { return shop_data_; }
        // The setter copies elements into the existing list, so the caller's list object is not
        // kept. Success, by contrast, swaps in the response's list object itself.
        set 
        {
            shop_data_.Clear();
            foreach (WebClient.Struct.ShopListData data in value)
            {
                shop_data_.Add(data);
            }
        }
    }

	public int manage_shop_id
	{
		get { return manage_shop_id_; }
		set { manage_shop_id_ = value; }
	}
	
	// API送信
	public void Request()
	{
		// Buttons are turned off before the request is built and sent.
		game_system.button_system.state = ButtonState.Off;
		Initialize();

		API_.Request(session_id, manage_shop_id_);
	}

	protected override void Success(getProductListResponse res)
	{
		base.Success(res);

		item_data_ = res.shop_item_list;
		shop_data_ = res.shop_list;
	}

}
