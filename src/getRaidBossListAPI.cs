/*
 * Requests the raid boss list, turning all buttons off while the call is out and setting them back
 * to All once base.Success has run.
 */
using System.Security.Cryptography;
using System.Xml.Serialization;

using WebClient;
using WebClient.API.raid;
public class getRaidBossListAPI : MenuAPIBase<getRaidBossListResponse, WebClient.API.raid.getRaidBossListAPI>
{
	public getRaidBossListAPI() : base ()
	{
	}
	
	// API送信
	public void Request()
	{
		game_system.button_system.state = ButtonState.Off;
		Initialize();

		API_.Request(session_id);
	}

	protected override void Success(getRaidBossListResponse res)
	{
		base.Success(res);

		game_system.button_system.state = ButtonState.All;
	}

}
