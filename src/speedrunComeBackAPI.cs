/*
 * Asks the server for the speedrun come-back reward and adds the returned points and items to the
 * user's item list.
 */
using UnityEngine;
using tm.Extensions;

public class speedrunComeBackAPI : MenuAPIBase<WebClient.API.quest.questSpeedrunComeBackResponse, WebClient.API.quest.questSpeedrunComeBackAPI>
{
	public void Request()
	{
		Initialize();
		API_.Request(session_id);
	}

	protected override void Success(WebClient.API.quest.questSpeedrunComeBackResponse res)
	{
		base.Success(res);

		if(res.result == 0)
		{
			string str = string.Empty;
			str += "データにエラーがありそうです\n";
			str += res.result.ToString() + "\n";

			Debug.Log(str.Red().Large());
		}

		var userParam = GameSystem.instance.data_system.user_param;

		// The points are stored under id 71000002. The existing count is increased, or a new entry
		// is created when the user has none.
		var pointItem = userParam.get_item_data(71000002);
		if (pointItem != null)
		{
			pointItem.item_count += res.point;
		}
		else
		{
			pointItem = new UserItemParam();
			pointItem.id = 71000002;
			pointItem.item_count = res.point;
			userParam.item_list.Add(pointItem);
		}
		// Each returned item is handled the same way, adding to an existing count or appending a
		// new entry.
		foreach (var info in res.item_list)
		{
			var gameItem = userParam.get_item_data(info.id);

			if (gameItem != null)
			{
				gameItem.item_count += info.cnt;
			}
			else
			{
				gameItem = new UserItemParam();
				gameItem.id = info.id ;
				gameItem.item_count = info.cnt ;
				userParam.item_list.Add(gameItem);
			}
		}
	}
}
