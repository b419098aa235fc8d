/*
 * Animates the experience section of a quest result screen: the gained exp counter, the amount
 * left to the next threshold, and a fill gauge. Init derives all three ranges from now, add and
 * max and fills the titles from the text manager. play starts the three animations together in a
 * coroutine and keeps is_play true until all of them have stopped. stop here halts the three
 * animations only.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>クエストリザルト経験値情報</summary>
public class QuestResultExp : MonoBehaviour
{
    bool is_play_ = false;
    IEnumerator playEnumerator_ = null;

    public bool is_play { get { return is_play_; } }

    [SerializeField] private UILabel label_title_ = null;
    [SerializeField] private UILabel label_next_ = null;

    [SerializeField] private CountAnimation label_num_ = null;
    [SerializeField] private CountAnimation label_next_num_ = null;

    [SerializeField] private GaugeAnimation sprite_gauge_ = null;

    /// <summary>パラメータ</summary>
    public class Param
    {
        public int now;
        public int add;
        public int max;
    }

    /// <summary>初期化</summary>
    public void Init(Param in_param, int in_frame)
    {
        label_title_.text = GameSystem.instance.text_manager.GetTextData("exp").text;
        label_next_.text = GameSystem.instance.text_manager.GetTextData("next").text;

        int num = in_param.now;
        int num_add = in_param.add;
        int num_max = in_param.max;

        label_num_.now = num;
        label_num_.end = num + num_add;
        label_num_.frame = in_frame;
        label_num_.format = "#,0";
        label_num_.init();

        // The next counter counts down while the exp counter counts up: with now 40, add 25, max
        // 100 it goes from 60 to 35 as exp goes from 40 to 65.
        label_next_num_.now = num_max - num;
        label_next_num_.end = num_max - num - num_add;
        label_next_num_.frame = in_frame;
        label_next_num_.format = "#,0";
        label_next_num_.init();

        // The gauge works in fractions of max: the same example fills from 0.4 to 0.65. A max of 0
        // gives a float division yielding infinity or NaN, not an exception.
        sprite_gauge_.now = (float)num / (float)num_max;
        sprite_gauge_.end = (float)(num + num_add) / (float)num_max;
        // This fixed 30.0f is replaced by the frame count passed to play.
        sprite_gauge_.frame = 30.0f;
        sprite_gauge_.init();
    }

    /// <summary>演出再生</summary>
    public void play(int in_frame)
    {
        stopCoroutine();

        playEnumerator_ = playCoroutine(in_frame);
        StartCoroutine(playEnumerator_);
    }

    public void stop()
    {
        label_num_.stop();
        label_next_num_.stop();
        sprite_gauge_.stop();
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
        label_next_num_.frame = in_frame;
        sprite_gauge_.frame = in_frame;

        label_num_.play();
        label_next_num_.play();
        sprite_gauge_.play();

        while (true)
        {
            // Polled once per frame; all three animations must have stopped before is_play_ is
            // cleared.
            if (!label_num_.is_play && !label_next_num_.is_play && !sprite_gauge_.is_play) { break; }
            yield return null;
        }

        is_play_ = false;

        yield return null;
    }
}
