/*
 * Requests the shop list with an opened flag of 1 and keeps the returned shop info for callers. It
 * also copies the stamina recovery limit to MenuSystem before base.Success runs.
 */
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography;
using System.Xml.Serialization;

using WebClient;
using WebClient.API.shop;
public class getShopListAPI : MenuAPIBase<getShopListResponse, WebClient.API.shop.getShopListAPI>
{
	private List<WebClient.Struct.ShopInfo> shop_info_ = new List<WebClient.Struct.ShopInfo>();

	public getShopListAPI() : base ()
	{
	}

	public List<WebClient.Struct.ShopInfo> shop_info
	{
		get { return shop_info_; }
	}

	// API送信
	public void Request()
	{
		Initialize();
		int opened_flag = 0;
		// The flag is always sent as 1, because the initial 0 is overwritten.
		opened_flag = 1;
		API_.Request(session_id, opened_flag);
	}

	protected override void Success(getShopListResponse res)
	{
		shop_info_ = res.shop_info;
		game_system.data_system.menu_system.stamina_recovery_limit_ = res.stamina_recovery_limit;

		base.Success(res);
	}

}
