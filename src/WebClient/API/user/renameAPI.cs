/*
 * Holds two classes. renameAPI is the front end that builds a rename job from a session id and a
 * new name. userRenameButton is a component that sends that request when clicked.
 */
using System.Net;
using System.Text;
using UnityEngine;
using WebClient;
using WebClient.API;
using WebClient.API.user;

namespace WebClient.API.user
{
    public class renameAPI : AppAPIRequest<renameResponse>
    {
        public renameAPI()
        {
        }

        public void Request(string session_id, string new_name)
        {
            Request<rename>(new rename(
                new renameRequest(session_id, new_name),
                new rename.DelegateRename(Success),
                new DelegateFailure(Failure),
                new DelegateTimeOut(TimeOut)));
        }
    }
}

public class userRenameButton : MonoBehaviour
{
    private WebClient.API.user.renameAPI api_ = new WebClient.API.user.renameAPI();
    public string session_id = string.Empty;
    public string new_name = string.Empty;

    private void Start()
    {
        // If session_id was left empty in the inspector, it falls back to the stored "session_id"
        // preference, or to "0" when none is stored.
        if (session_id == string.Empty)
        {
            session_id = PlayerPrefs.GetString("session_id", "0");
        }
    }

    public void Success(WebClient.API.user.renameResponse res)
    {
    }

    public void OnClick()
    {
        // success_handler is rebound on every click, just before the request is sent with the
        // current session_id and new_name.
        api_.success_handler = Success;
        api_.Request(session_id, new_name);
    }
}
