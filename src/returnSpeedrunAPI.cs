/*
 * Asks the server to resume a speedrun and fills the shared speedrun system from the reply,
 * setting the resume floor and its point and building the list of items gained so far.
 */
using UnityEngine;
using WebClient.API.quest;

public class returnSpeedrunAPI : MenuAPIBase<returnSpeedrunResponse, WebClient.API.quest.returnSpeedrunAPI>
{
    private returnSpeedrunResponse data_ = new returnSpeedrunResponse();

    /// <summary>
    /// Holds the last successful reply, and starts as an empty response before any request
    /// succeeds.
    /// </summary>
    public returnSpeedrunResponse data { get { return data_; } set { data_ = value; } }

    public void Request()
    {
        Initialize();

        API_.Request(session_id);
    }

    protected override void Success(returnSpeedrunResponse res)
    {
        var speedrunSystem = GameSystem.instance.data_system.speedrun_system;
        base.Success(res);

        // A result of 0 is only logged, and the state below is still updated.
        if(res.result == 0)
        {
            Debug.Log("データにエラーがありそうです");
        }

        speedrunSystem.floor_data = res.resume_floor;
        speedrunSystem.floor_data.point= res.floor_point;

        data_ = res;

        WebClient.Struct.GetItemData get_item = new WebClient.Struct.GetItemData();
        // Each reply item is appended without merging, so repeated ids give separate entries.
        foreach (var info in res.item_list)
        {
            get_item = new WebClient.Struct.GetItemData();
            get_item.drop_id = info.id;
            get_item.drop_cnt = info.cnt;
            speedrunSystem.result_data.get_all_item_data.Add(get_item);
        }

        // The reply's point total is added as one more entry under the fixed id 71000002.
        get_item = new WebClient.Struct.GetItemData();
        get_item.drop_id = 71000002;
        get_item.drop_cnt = res.point;
        speedrunSystem.result_data.get_all_item_data.Add(get_item);

    }
}
