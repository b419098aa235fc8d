/*
 * Sends a reset request for the given character ids string after raising four GameSystem request
 * flags. Success handling is left entirely to the base class.
 */
using System.Security.Cryptography;
using System.Xml.Serialization;

using WebClient;
using WebClient.API.character;
public class getResetNewCharacterAPI : MenuAPIBase<resetNewCharacterResponse, WebClient.API.character.resetNewCharacterAPI>
{
	public getResetNewCharacterAPI() : base()
	{
	}

	// API送信
	public void Request(string in_character_ids)
	{
		GameSystem.instance.request_check_intimacy = true;
		GameSystem.instance.request_get_all_inventory = true;
		GameSystem.instance.request_get_package_list = true;
		GameSystem.instance.request_get_user_data = true;
		Initialize();
		// The id string is passed on exactly as received, with no parsing or checks here.
		API_.Request(session_id, in_character_ids);
	}

	protected override void Success(resetNewCharacterResponse res)
	{
		base.Success(res);
	}
}
