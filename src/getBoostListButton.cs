/*
 * Requests the full boost list. Start fills an empty session_id from the stored "session_id"
 * preference, defaulting to "0". OnClick binds Success and sends that id with BoostListType.All
 * cast to int.
 */
using UnityEngine;
using WebClient;
using WebClient.API;
using WebClient.API.boost;
using WebClient.Struct;

/// <summary>
/// API用のngui.Button＋Script
/// </summary>
public class getBoostListButton : MonoBehaviour {
    private getListAPI api_ = new getListAPI();
    public string session_id = string.Empty;

    void Start()
    {
        if (session_id == string.Empty)
        {
            session_id = PlayerPrefs.GetString("session_id", "0");
        }
    }

    public void Success(WebClient.API.boost.getListResponse res) {
    }

    public void OnClick () {
        api_.success_handler = Success;
        api_.Request(session_id, (int)WebClient.API.boost.getList.BoostListType.All);
    }
}
