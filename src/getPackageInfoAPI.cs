/*
 * Requests the details of one package by id after raising four GameSystem request flags, and keeps
 * the returned shop item data for callers to read through item_data.
 */
using System.Net;
using System.Security.Cryptography;
using System.Xml.Serialization;

using WebClient;
using WebClient.API.shop;
public class getPackageInfoAPI : MenuAPIBase<getPackageInfoResponse, WebClient.API.shop.getPackageInfoAPI>
{
	/// <summary>
	/// Holds an empty ShopItemData until a response arrives; Success then replaces it with the
	/// response object.
	/// </summary>
	private WebClient.Struct.ShopItemData item_data_ = new WebClient.Struct.ShopItemData();

	public getPackageInfoAPI() : base ()
	{
	}

	public WebClient.Struct.ShopItemData item_data
	{
		get { return item_data_; }
	}

	// API送信
	public void Request(int package_id)
	{
		GameSystem.instance.request_check_intimacy = true;
		GameSystem.instance.request_get_all_inventory = true;
		GameSystem.instance.request_get_package_list = true;
		GameSystem.instance.request_get_user_data = true;	
		Initialize();
		API_.Request(session_id, package_id);
	}
	protected override void Success(getPackageInfoResponse res)
	{
		base.Success(res);

		item_data_ = res.shop_item_data;
	}
}
