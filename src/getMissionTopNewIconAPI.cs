/*
 * Fetches per-type mission status flags and hands the list to the MissionMain component on the
 * root object named MissionMain.
 */
using UnityEngine;

using WebClient.API.mission;
public class getMissionTopNewIconAPI : MenuAPIBase<getNewIconResponse, getNewIconAPI>
{
	public getMissionTopNewIconAPI() : base()
	{
	}

	// API送信
	public void Request()
	{
		Initialize();
		API_.Request(session_id);
	}
	protected override void Success(getNewIconResponse res)
	{
		base.Success(res);

		// エラーチェック
		if (res.mission_list.Count == 0)
		{
			UnityEngine.Debug.Log("データにエラーがありそうです");
		}

		// When content_open_status[1] is zero, entry 3 of the list is forced to 0 before the list
		// is handed over.
		if (GameSystem.instance.data_system.user_param.content_open_status[1] == 0)
		{
			res.mission_list[3] = 0;
		}
		
		GameObject go_parent = GameObject.Find("/MissionMain");
		go_parent.GetComponent<MissionMain>().mission_type_status = res.mission_list;
	}
}
