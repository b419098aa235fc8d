/*
 * Sends a retire request on Start and polls it each frame until it ends. It then moves to Success
 * whether or not the request reported an error.
 */
using System.Collections;
using UnityEngine;
using WebClient;

public class MenuSpeedrunRetireAPI : MenuPrefabBase
{
    private dungeonRetireAPI api_ = new dungeonRetireAPI();
    // Use this for initialization
    void Start()
    {
        StartCoroutine(StartAPICoroutine());
    }

    IEnumerator StartAPICoroutine()
    {
        api_.Request();
        while (true)
        {
            if (api_.is_end)
            {
                break;
            }
            yield return null;
        }
        NextState("Success");
    }
}
