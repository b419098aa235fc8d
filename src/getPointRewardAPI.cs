/*
 * Requests the point reward list for one mission and stores it on MissionSystem as
 * point_reward_list, replacing the previous list.
 */
using System.Security.Cryptography;
using System.Xml.Serialization;

using WebClient;
using WebClient.API.quest;
public class getPointRewardAPI : MenuAPIBase<getPointRewardResponse, WebClient.API.quest.getPointRewardAPI>
{
	public getPointRewardAPI() : base()
	{
	}

	// API送信
	public void Request(int mission_id)
	{
		Initialize();
		API_.Request(session_id, mission_id);
	}

	protected override void Success(getPointRewardResponse res)
	{
		base.Success(res);

		MissionSystem mission_system = GameSystem.instance.data_system.mission_system;

		// The list is stored after base.Success has run.
		mission_system.point_reward_list = res.reward_list;
	}

}
