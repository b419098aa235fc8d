/*
 * Builds and tracks the row of challenge tabs. SetTabButton spawns one pooled tab per
 * ChallengeCategoryType value into the grid, numbering them from 1. It then highlights
 * ChallengeMain's current category and fires the ready callback. A click on an unselected tab
 * records the requested category and asks the owner, through push_call_back_, to switch the
 * content. ReDesignTab then commits that category and updates the highlight. The tab list is
 * indexed by category minus one, so categories must run from 1 up to the tab count.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChallengeTabManager : MonoBehaviour
{
    /// <summary>
    /// Position i holds the tab for category i + 1.
    /// </summary>
    List<ChallengeTabEvent> tab_list_ = new List<ChallengeTabEvent>();

    [SerializeField]
    Transform spawn_prefab_;

    [SerializeField]
    UIGrid grid_;

    ChallengeMain main_;

    System.Action call_back_;

    System.Action<string> push_call_back_;

    PoolSystem pool_;

    /// <summary>
    /// Category from the last click on an unselected tab. It stays 0 until such a click happens.
    /// </summary>
    int category_type_;

    public void SetTabButton(ChallengeMain main, System.Action call_back, System.Action<string> push_call_back)
    {
        main_ = main;
        call_back_ = call_back;
        push_call_back_ = push_call_back;

        //チャレンジの種類数
        pool_ = GameSystem.instance.pool_system;
        // One tab per enum member. For example, three members would create tabs numbered 1, 2 and
        // 3.
        int max_ = (int)System.Enum.GetValues(typeof(ChallengeCategoryType)).Length;

        //タブの生成
        for (int i = 1; i <= max_; i++)
        {
            Transform obj_ = pool_.Spawn("Menu", spawn_prefab_, Vector3.zero, Quaternion.identity, grid_.transform);
            // Every spawned tab starts from the same local position and scale before the grid
            // repositions the row.
            obj_.localPosition = Vector3.zero;
            obj_.localScale = Vector3.one;

            //タブイベントをセット
            ChallengeTabEvent tab_event_ = obj_.GetComponent<ChallengeTabEvent>();
            tab_event_.SetTab(i, main_, PushTabButton);
            tab_list_.Add(tab_event_);
        }

        grid_.Reposition();

        //選択しているタブを初期化 & アクティブ
        SetTabActive(main_.category_type_);

        if (call_back_ != null)
            call_back_();
    }

    /// <summary>
    /// Clicks on the selected tab (active true) are ignored. Only a change of tab records the
    /// category and raises push_tab_flag_.
    /// </summary>
    public void PushTabButton(ChallengeTabEvent tab_event, int type, bool active)
    {
        //アクティブはなにもなし
        if (active == false)
        {
            category_type_ = type;

            main_.push_tab_flag_ = true;

            //表示内容の切り替え
            if (push_call_back_ != null)
                push_call_back_("PushTabButton");
        }
    }

    //イベントの切り替えで色々戻ってくるのでリセット
    public void ReDesignTab()
    {
        // Copies the clicked category into main_ and highlights it. If no click has happened yet,
        // the category is 0 and every tab is turned off.
        main_.category_type_ = category_type_;
        SetTabActive(main_.category_type_);
    }

    public void ResetNewFlag()
    {
        // Uses category minus one as the index, so category 0, or a category above the tab count,
        // throws an out-of-range exception.
        tab_list_[main_.category_type_ - 1].new_icon_.SetActive(false);
    }

    public void SetClearCount(int category , int count)
    {
        tab_list_[category - 1].SetClearCount(count);
    }

    //選択タブをOFFからON
    public void SetTabActive(int index)
    {
        // Counting from 1 matches the category numbers. Only the matching tab writes its number
        // back to main_, so an index with no tab turns every tab off and leaves main_ unchanged.
        int _count = 1;

        foreach (var tab_event in tab_list_)
        {
            if (_count == index)
            {
                tab_event.SetTabActive(true);
                main_.category_type_ = _count;
            }
            else
            {
                tab_event.SetTabActive(false);
            }

            _count++;
        }
    }
}
