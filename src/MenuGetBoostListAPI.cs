/*
 * Sends a boost-list request of type 0 on Start and polls it once per frame until it ends. It then
 * moves to Success or Failure depending on the request's error flag.
 */
using UnityEngine;
using System.Collections;
using Quest;
using WebClient;

public class MenuGetBoostListAPI : MenuPrefabBase
{
    getBoostListAPI getBoostListAPI = new getBoostListAPI();

    void Start()
    {
        // The type is set before the coroutine sends the request, so the request goes out with
        // type 0.
        getBoostListAPI.type = 0;
        StartCoroutine(GetOpenMissionCoroutine());
    }

    public void Request()
    {
        getBoostListAPI.Request();
    }

    private IEnumerator GetOpenMissionCoroutine()
    {
        Request();

        while (true)
        {
            if (getBoostListAPI.is_end)
            {
                break;
            }
            yield return null;
        }

        if (!getBoostListAPI.is_error)
        {
            NextState("Success");
        }
        else
        {
            NextState("Failure");
        }

        yield return null;
    }
}
