/*
 * Fetches the released-mission statuses and stores the same list both on MissionSystem and in this
 * object's mission_status.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml.Serialization;

using WebClient;
using WebClient.Struct;
using WebClient.API.quest;
public class getOpenedQuestAPI : MenuAPIBase<getOpenedQuestResponse, WebClient.API.quest.getOpenedQuestAPI>
{
	private List<ReleaseStatus>	mission_status_ = new List<ReleaseStatus>();

	public getOpenedQuestAPI() : base()
	{
	}

	public List<ReleaseStatus> mission_status
	{
		get { return mission_status_; }
	}

	// API送信
	public void Request()
	{
		Initialize();
		API_.Request(session_id);
	}

	protected override void Success(getOpenedQuestResponse res)
	{
		base.Success(res);

		// エラーチェック
		if(res.result == 0){
			UnityEngine.Debug.Log("データにエラーがありそうです");
		}

		GameSystem.instance.data_system.mission_system.mission_status = res.mission_ids;
		// Both references point at one list object, so a change made through either is seen by the
		// other.
		mission_status_ = res.mission_ids;	// 強制アナウンス用
	}
}
