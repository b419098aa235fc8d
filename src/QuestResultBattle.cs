/*
 * Shows three counted battle figures on a quest result screen: damage, hits and an over count,
 * each rolling from a base value up by an added amount. Init fills the title labels from the text
 * manager and sets up each CountAnimation with its start, end, frame count and "#,0" format. play
 * then starts a coroutine that launches all three counters and clears is_play once none is still
 * running, while stop cancels that coroutine and halts the counters. Init is expected before play,
 * since play only resets the frame count and starts the counters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>クエストリザルト戦闘情報</summary>
public class QuestResultBattle : MonoBehaviour
{
    /// <summary>
    /// True from the start of the play coroutine until all three counters report they have
    /// finished; stop also clears it.
    /// </summary>
    bool is_play_ = false;
    /// <summary>
    /// Handle of the running play coroutine, kept so a later play or stop can cancel it; null when
    /// none is running.
    /// </summary>
    IEnumerator playEnumerator_ = null;

    public bool is_play { get { return is_play_; } }

    [SerializeField] private UILabel label_damage_title_ = null;
    [SerializeField] private UILabel label_hit_title_ = null;
    [SerializeField] private UILabel label_hit_unit_ = null;
    [SerializeField] private UILabel label_over_title_ = null;

    [SerializeField] private CountAnimation label_damage_num_ = null;
    [SerializeField] private CountAnimation label_hit_num_ = null;
    [SerializeField] private CountAnimation label_over_num_ = null;

    /// <summary>パラメータ</summary>
    public class Param
    {
        public int damage;
        public int damage_add;

        public int hit;
        public int hit_add;

        public int over;
        public int over_add;
    }

    public void Init(Param in_param, int in_frame)
    {
		label_damage_title_.text = GameSystem.instance.text_manager.GetTextData("damage_num").text;
		label_hit_title_.text = GameSystem.instance.text_manager.GetTextData("hit_num").text;
		label_hit_unit_.text = GameSystem.instance.text_manager.GetTextData("hit_unit").text;
		label_over_title_.text = GameSystem.instance.text_manager.GetTextData("over_num").text;
		
		int num;
        int num_add;

        // Each counter runs from the base value to base plus added; e.g. damage 1200 with
        // damage_add 300 counts 1,200 up to 1,500. The sum is plain int arithmetic with no
        // overflow check.
        num = in_param.damage;
        num_add = in_param.damage_add;
        label_damage_num_.now = num;
        label_damage_num_.end = num + num_add;
        label_damage_num_.frame = in_frame;
        label_damage_num_.format = "#,0";
        label_damage_num_.init();

        num = in_param.hit;
        num_add = in_param.hit_add;
        label_hit_num_.now = num;
        label_hit_num_.end = num + num_add;
        label_hit_num_.frame = in_frame;
        label_hit_num_.format = "#,0";
        label_hit_num_.init();

        num = in_param.over;
        num_add = in_param.over_add;
        label_over_num_.now = num;
        label_over_num_.end = num + num_add;
        label_over_num_.frame = in_frame;
        label_over_num_.format = "#,0";
        label_over_num_.init();
    }

    public void play(int in_frame)
    {
        // Cancelling first means repeated play calls never leave two coroutines writing is_play_.
        stopCoroutine();

        playEnumerator_ = playCoroutine(in_frame);
        StartCoroutine(playEnumerator_);
    }

    public void stop()
    {
        stopCoroutine();
        is_play_ = false;

        label_damage_num_.stop();
        label_hit_num_.stop();
        label_over_num_.stop();
    }

    /// <summary>演出停止</summary>
    void stopCoroutine()
    {
        if (playEnumerator_ != null)
        {
            StopCoroutine(playEnumerator_);
            playEnumerator_ = null;
        }
    }

    /// <summary>演出</summary>
    IEnumerator playCoroutine(int in_frame)
    {
        is_play_ = true;

        // The frame count passed to play replaces the one set in Init, so play decides the
        // duration.
        label_damage_num_.frame = in_frame;
        label_hit_num_.frame = in_frame;
        label_over_num_.frame = in_frame;

        label_damage_num_.play();
        label_hit_num_.play();
        label_over_num_.play();

        while (true)
        {
            // Polled once per frame; the loop ends only when every counter has stopped, so the
            // slowest one decides when is_play_ goes false.
            if (!label_damage_num_.is_play
                && !label_hit_num_.is_play
                && !label_over_num_.is_play) { break; }
            yield return null;
        }

        is_play_ = false;

        yield return null;
    }
}
