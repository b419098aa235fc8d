/*
 * Requests raid top data with buttons switched off first; the success handler only forwards the
 * response to the base class.
 */
using System.Security.Cryptography;
using System.Xml.Serialization;

using WebClient;
using WebClient.API.raid;
public class getRaidTopDataAPI : MenuAPIBase<getRaidTopDataResponse, WebClient.API.raid.getRaidTopDataAPI>
{
	public getRaidTopDataAPI() : base ()
	{
	}
	
	// API送信
	public void Request()
	{
		game_system.button_system.state = ButtonState.Off;
		Initialize();
	
		API_.Request(session_id);
	}
	
	protected override void Success(getRaidTopDataResponse res)
	{
		base.Success(res);
	}
	
}
