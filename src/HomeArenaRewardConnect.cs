/*
 * Handles the arena ranking-reward step of a menu state machine. On spawn it checks a popup flag
 * in launcher_info. When the flag is 1 it shows the loading animation, blocks buttons, sends the
 * reward request and polls every frame until the request ends. An error adds to connect_number and
 * moves to "Failure"; success resets the counter and moves to "Success". Without the flag it
 * clears the ranking and reward list and moves to "Success" with no request.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HomeArenaRewardConnect : MenuPrefabBase
{
    #region 変数宣言
    // 接続クラス
    private arenaGetRankingRewardAPI listAPI_ = new arenaGetRankingRewardAPI();
    #endregion

    #region ゲーム処理
    /// <summary>
    /// 開始時処理
    /// </summary>
    private void OnSpawned()
    {
        // ポップアップ表示中ならアイテム獲得待ち
        if (GameSystem.instance.data_system.menu_system.launcher_info[3].pop_up_flag == 1)
        {
            // Input is blocked before the coroutine starts, and StopLoadingAnim lifts the block on
            // both outcomes.
            PlayLoadingAnim();
            StartCoroutine(ConnectCoroutine());
        }
        else
        {
            StartCoroutine(NormalCoroutine());
        }
    }

    /// <summary>
    /// 通信中
    /// </summary>
    private IEnumerator ConnectCoroutine()
    {
        // Waits one frame before the request.
        yield return null;

        // 接続！
        listAPI_.Request();

        // 結果が返ってくるまで
        while (true)
        {
            // Checks is_end once per frame with no limit on how many frames it waits.
            if (listAPI_.is_end == true)
            {
                break;
            }
            yield return null;
        }

        // エラー時
        if (listAPI_.is_error == true)
        {
            StopLoadingAnim();

            // 接続カウント加算
            GameSystem.instance.data_system.arena_system.connect_number += 1;
            NextState("Failure");
            yield break;
        }

        StopLoadingAnim();
        // 接続カウントをゼロクリア
        GameSystem.instance.data_system.arena_system.connect_number = 0;
        NextState("Success");

        // ポップアップ表示ディレイ用
        yield return null;
    }

    /// <summary>
    /// 通信しない
    /// </summary>
    private IEnumerator NormalCoroutine()
    {
        GameSystem game_system = GameSystem.instance;
        ArenaSystem arena_system = game_system.data_system.arena_system;

        // ポップアップ表示ディレイ用
        yield return null;
        // Without the flag the ranking is 0 and the reward list is empty before moving to
        // "Success".
        arena_system.ranking = 0;
        arena_system.reward_prize_list.Clear();
        NextState("Success");

        // ポップアップ表示ディレイ用
        yield return null;
    }

    /// <summary>
    /// 接続に失敗すると永遠に表示されないのでダミーデータ作成
    /// </summary>
    private void DummyReward()
    {
        GameSystem game_system = GameSystem.instance;
        ArenaSystem arena_system = game_system.data_system.arena_system;

        // テスト用ダミー
        arena_system.ranking = 1;
        arena_system.reward_prize_list.Clear();
        WebClient.Struct.ArenaReward day_prize = new WebClient.Struct.ArenaReward();
        day_prize.reward_master_id = 70800001;
        day_prize.reward_count = 1;
        arena_system.reward_prize_list.Add(day_prize);
        arena_system.reward_prize_list.Add(day_prize);
        arena_system.reward_prize_list.Add(day_prize);
        arena_system.reward_prize_list.Add(day_prize);

        Debug.Log("ConvReward " + arena_system.ranking);
        Debug.Log("arena_system.reward_prize_list.Count " + arena_system.reward_prize_list.Count);

    }

    /// <summary>
    /// ローディングアニメ再生開始
    /// </summary>
    private void PlayLoadingAnim()
    {
        Debug.Log("GameSystem.instance.button_system.state " + GameSystem.instance.button_system.state);
        GameSystem.instance.loading.play();
        // Turns all buttons off while the request runs.
        GameSystem.instance.button_system.state = ButtonState.Off;
    }

    /// <summary>
    /// ローディングアニメ再生停止
    /// </summary>
    private void StopLoadingAnim()
    {
        GameSystem.instance.loading.end();
        // Sets buttons to All, not to the state they had before PlayLoadingAnim.
        GameSystem.instance.button_system.state = ButtonState.All;
    }
    #endregion

}
