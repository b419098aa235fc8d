/*
 * Test component. A click binds Success and Failure to a causeRestartAPI and sends session_id;
 * failures are logged as code, message and command joined by colons.
 */
using System.Net;
using UnityEngine;
using WebClient.API.debug;

public class apiTestButton : MonoBehaviour
{
    private causeRestartAPI api_ = new causeRestartAPI();
    public string session_id;

    public void Success(WebClient.API.debug.causeRestartResponse res)
    {
    }

    public void Failure(WebClient.API.ErrorClass in_error)
    {
        Debug.LogError(in_error.code + ":" + in_error.message + ":" + in_error.command);
    }

    public void OnClick()
    {
        api_.success_handler = Success;
        api_.failure_handler = Failure;
        api_.Request(session_id);
    }
}
