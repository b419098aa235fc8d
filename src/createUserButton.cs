/*
 * A click sends uuid with fixed string, numeric and empty-string arguments plus the device's
 * operating system. Success stores the returned session_id under the "session_id" preference key,
 * which other buttons read.
 */
using System.Net;
using WebClient.API.user;
using UnityEngine;

public class createUserButton : MonoBehaviour
{
    private WebClient.API.user.createUserAPI api_ = new WebClient.API.user.createUserAPI();
    public string uuid = string.Empty;

    public void Success(WebClient.API.user.createUserResponse res)
    {
        PlayerPrefs.SetString("session_id", res.session_id);
    }

    public void OnClick()
    {
        api_.success_handler = Success;
        api_.Request(uuid, "エイチーム", 1, SystemInfo.operatingSystem, string.Empty);
    }
}
