/*
 * Moves straight on: OnSpawned sets popup_end_, and the next Update clears it and calls
 * NextState("Next") once for each spawn.
 */
using UnityEngine;

public class HomeArenaRewardConnectError : MenuPrefabBase
{
    private bool popup_end_ = false;

    /// <summary>
    /// 開始時処理
    /// </summary>
    private void OnSpawned()
    {
        Debug.Log("HomeArenaRewardConnectError OnSpawned()");
        popup_end_ = false;
        popup_end_ = true;
    }

    // Update is called once per frame
    private void Update()
    {
        if (popup_end_ == true)
        {
            popup_end_ = false;
            NextState("Next");
        }
    }

}
