/*
 * Shows the coin total on a quest result screen, counting from the current amount up by the amount
 * gained. Init sets the title and the counter's range, play runs a coroutine that starts the
 * counter and keeps is_play true until it finishes, and stop cancels both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>クエストリザルトコイン情報</summary>
public class QuestResultCoin : MonoBehaviour
{
    bool is_play_ = false;
    IEnumerator playEnumerator_ = null;

    public bool is_play { get { return is_play_; } }

    [SerializeField] private UILabel label_title_ = null;

    [SerializeField] private CountAnimation label_num_ = null;

    /// <summary>パラメータ</summary>
    public class Param
    {
        public int now;
        public int add;
    }

    /// <summary>初期化</summary>
    public void Init(Param in_param, int in_frame)
    {
        label_title_.text = GameSystem.instance.text_manager.GetTextData("coin").text;

        int num;
        int num_add;

        num = in_param.now;
        num_add = in_param.add;
        // The counter runs from now to now + add; e.g. now 500 with add 120 shows 500 rising to
        // 620 in "#,0" format.
        label_num_.now = num;
        label_num_.end = num + num_add;
        label_num_.frame = in_frame;
        label_num_.format = "#,0";
        label_num_.init();
    }

    /// <summary>演出再生</summary>
    public void play(int in_frame)
    {
        // Stops any earlier run first so only one coroutine tracks the counter.
        stopCoroutine();

        playEnumerator_ = playCoroutine(in_frame);
        StartCoroutine(playEnumerator_);
    }

    public void stop()
    {
        stopCoroutine();
        is_play_ = false;

        label_num_.stop();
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

        label_num_.frame = in_frame;

        label_num_.play();

        while (true)
        {
            // Checked once per frame; is_play_ drops only after the counter itself reports it is
            // done.
            if (!label_num_.is_play) { break; }
            yield return null;
        }

        is_play_ = false;

        yield return null;
    }
}
