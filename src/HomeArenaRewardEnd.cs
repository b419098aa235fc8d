using UnityEngine;

/// <summary>
/// arena Reward 処理終了
/// 
/// 2018/04/23
/// </summary>
public class HomeArenaRewardEnd : MenuPrefabBase
{
    // Use this for initialization
    void Start()
    {
        // Moves straight on to "Next" as soon as it starts.
        NextState("Next");
    }

}
