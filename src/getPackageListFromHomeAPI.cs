/*
 * Requests the package list with an opened flag and writes the result to MenuSystem.package_info.
 */
using System.Security.Cryptography;
using System.Xml.Serialization;

using WebClient;
using WebClient.API.shop;
public class getPackageListFromHomeAPI : MenuAPIBase<getPackageListFromHomeResponse, WebClient.API.shop.getPackageListFromHomeAPI>
{
	public getPackageListFromHomeAPI() : base ()
	{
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
	protected override void Success(getPackageListFromHomeResponse res)
	{
		base.Success(res);
		GameSystem.instance.data_system.menu_system.package_info = res.package_list;
	}
}
