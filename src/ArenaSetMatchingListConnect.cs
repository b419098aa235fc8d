/*
 * Menu state that requests the arena matching list and moves to "Success" or "Failed" once the
 * request ends. Init finds ArenaMain and ArenaPvp by object name, starts the loading animation and
 * runs the coroutine. The coroutine waits for the request, stops the animation, reloads the PvP
 * enemy list and then updates the arena system. A pending paid-update flag selects request
 * argument 1 and is cleared at once; otherwise argument 0 is sent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArenaSetMatchingListConnect : MenuPrefabBase
{
    private ArenaMain                main_;
    private ArenaPvp                 pvp_;
    private ArenaSystem              arena_system_;
    private arenaSetMatchingListAPI	 listAPI_ = new arenaSetMatchingListAPI();

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Init()
    {
        GameObject		main_go = GameObject.Find("ArenaMain");
        main_ = main_go.GetComponent<ArenaMain>();
        GameObject		pvp_go = GameObject.Find("ArenaPvp");
        pvp_ = pvp_go.GetComponent<ArenaPvp>();
        arena_system_ = GameSystem.instance.data_system.arena_system;

        main_.PlayLoadingAnim();

        StartCoroutine(listCoroutine());
    }

    /// <summary>
    /// ダミーコルーチン
    /// </summary>
    IEnumerator DummyCoroutine()
    {
        yield return null;

        NextState("Success");
    }

    /// <summary>
    /// リスト設定
    /// </summary>
    IEnumerator listCoroutine()
    {
        bool	paid = false;
        if(arena_system_.flg_paid_update)
        {
            listAPI_.Request(1);
            paid = true;
            arena_system_.flg_paid_update = false;
        }
        else
        {
            listAPI_.Request(0);
        }

        // Checks is_end once per frame until the request reports that it has ended.
        while(true)
        {
            if(listAPI_.is_end)
            {
                break;
            }
            yield return null;
        }

        if(listAPI_.is_error)
        {
			main_.StopLoadingAnim();
            NextState("Failed");
            yield break;
        }
		main_.StopLoadingAnim();

        pvp_.enemy_list.Reload();

        //特例で0だったら強制更新マスターから取ってくる
        if(arena_system_.last_reload_time == 0)
        {
            // When last_reload_time is still 0, it is taken from the magic-number master entry. If
            // that entry is missing, a warning is logged and 1800 is used instead.
            DictionaryMagicNumber			reload_time = GameSystem.instance.data_system.dictionary_data_system.GetMagicNumberDictionary((int)MagicNumber.MasterIndex.ARENA_MATCH_LIST_UPDATE_TIME);
            if(reload_time != null)
            {
                arena_system_.last_reload_time = reload_time.magic_namber_num;
            }
            else
            {
                Debug.LogWarning("MagicNumber " + MagicNumber.MasterIndex.ARENA_MATCH_LIST_UPDATE_TIME.ToString() + " was not found.");
                arena_system_.last_reload_time = 1800;
            }
        }

        // Only a free request clears the combo; a paid one instead deducts 10 gems and sets
        // reload_status.
        if(paid == false)
        {
            arena_system_.ClearCombo();
        }

        //有料取得で。。。。
        if(paid)
        {
            arena_system_.gem -= 10;
            arena_system_.reload_status = true;
        }

        NextState("Success");
    }
}
