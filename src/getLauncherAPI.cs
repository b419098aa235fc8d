/*
 * Fetches the launcher list and writes it to MenuSystem.launcher_info, assigning it before
 * base.Success is called.
 */
using System.Security.Cryptography;
using System.Xml.Serialization;

using WebClient;
using WebClient.API.launcher;
public class getLauncherAPI : MenuAPIBase<getLauncherResponse, WebClient.API.launcher.getLauncherAPI>
{
	public getLauncherAPI() : base()
	{
	}

	// API送信
	public void Request()
	{
		Initialize();
		API_.Request(session_id);
	}

	protected override void Success(getLauncherResponse res)
	{
		DataSystem data_system = GameSystem.instance.data_system;

		// Replaces any earlier launcher_info with the response list.
		data_system.menu_system.launcher_info = res.launcher_list;
		base.Success(res);
	}
}
