/*
 * Requests intimacy reward info for one character and hands the raw response to a callback set by
 * the caller.
 */
using System;
using System.Security.Cryptography;
using System.Xml.Serialization;

using WebClient;
using WebClient.API.character;
public class getIntimacyIntimacyRewardAPI : MenuAPIBase<getIntimacyRewardInfoResponse, getIntimacyRewardInfoAPI>
{
	/// <summary>
	/// This is invoked with the response before base.Success and without a null check, so it must
	/// be assigned before the reply arrives.
	/// </summary>
	public System.Action<getIntimacyRewardInfoResponse> call_back_;

	public getIntimacyIntimacyRewardAPI() : base()
	{
	}

	public void Request(string character_id)
	{
		GameSystem.instance.request_check_intimacy = true;
		GameSystem.instance.request_get_all_inventory = true;
		GameSystem.instance.request_get_package_list = true;
		GameSystem.instance.request_get_user_data = true;
		Initialize();

		API_.Request(session_id, character_id);
	}
	protected override void Success(getIntimacyRewardInfoResponse response)
	{
		call_back_(response);
		base.Success(response);
	}
}
