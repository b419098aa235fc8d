/*
 * Checks the game version by sending the stored app_version. On success it copies the
 * server-provided URLs and the review flag into DataSystem and points WebConfig.SERVER_PATH at the
 * returned game URL. On communication failure it shows a network-error popup whose OK button
 * closes it and whose end animation retries the call.
 */
using System.Net;
using System.Security.Cryptography;
using System.Xml.Serialization;

using WebClient;
using WebClient.API.system;
public class getGameVersionAPI : MenuAPIBase<getGameVersionResponse, WebClient.API.system.getGameVersionAPI>
{
	private string		app_version_ = "";				// バーション

	public getGameVersionAPI() : base ()
	{
	}

	public string app_version
	{
		get { return app_version_; }
		set { app_version_ = value; }
	}

	// API送信
	public void Request()
	{
		// 強制可能にする
		GameSystem.instance.request_check_intimacy = true;
		GameSystem.instance.request_get_all_inventory = true;
		GameSystem.instance.request_get_package_list = true;
		GameSystem.instance.request_get_user_data = true;

		Initialize();
		API_.Request(app_version_);
	}

	protected override void Success(getGameVersionResponse res)
	{
		base.Success(res);

		DataSystem data_system = GameSystem.instance.data_system;

		data_system.game_url = res.game_url;
		data_system.resource_url = res.resource_url;
		data_system.aterm_url = res.aterm_url;
		data_system.info_url = res.info_url;
		data_system.is_review = res.is_review;

		// This runs after the DataSystem copy, so the shared server path equals the game_url just
		// stored.
		WebClient.WebConfig.SERVER_PATH = data_system.game_url;
	}

	protected override void CommunicationFailedReaction()
	{
		PopupSystem popup_system = GameSystem.instance.popup_system;
		PopupParam popup_param = new PopupParam();
		popup_param.header_fixed_text_ = GameSystem.instance.system_language.network_error;
		popup_param.popup_mode_ = PopupMode.Normal;

		// The warning text is chosen when the device reports no reachability; otherwise the plain
		// retry text is shown.
		if(UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable)
		{
			popup_param.popup_fixed_text_ = GameSystem.instance.system_language.retrial_warning;
		}
		else
		{
			popup_param.popup_fixed_text_ = GameSystem.instance.system_language.retrial;
		}

		popup_param.ok_call_back_ = popup_system.Close;
		// RetryAPI is tied to the end of the close animation rather than to the OK button itself.
		popup_param.end_animation_call_back_ = RetryAPI;

		popup_system.param_ = popup_param;
		popup_system.OpenWindow();
	}
}
