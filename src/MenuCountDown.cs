/*
 * Shows the time left until a deadline on a localized label, counted in unscaled seconds.
 * SetStartCountDown first removes the time that passed since the data was fetched. Above one day
 * it sets a fixed day count once; otherwise a managed coroutine rewrites an hours:minutes:seconds
 * text every frame until it reaches zero. OnApplicationPause takes paused time off the shared
 * remain_time_, and Clear stops the coroutine and empties the label.
 */
using UnityEngine;
using System.Collections;

public class MenuCountDown : MonoBehaviour
{
    /// <summary>
    /// Seconds per minute, hour and day, so day is 86400.
    /// </summary>
    private const int min = 60;
    private const int hour = min * 60;
    private const int day = hour * 24;

    [SerializeField]
    LocalizeUILabel localize_label_;

    bool day_display = false;
    float time_of_get_data_ = 0, remain_time_ = 0, pause_time_ = 0;
    void Start() { }

    public void SetStartCountDown(int time, float get_data_time) {
        time_of_get_data_ = get_data_time;
        // Time already elapsed since the fetch is removed. A 3600 s deadline fetched at 10 s and
        // started at 70 s leaves 3540 s.
        remain_time_ = time - (Time.unscaledTime - time_of_get_data_);
        day_display = IsPeriodMoreOneDay(remain_time_);

        // Any running countdown is stopped first, so only one coroutine writes the label.
        if (count_down_coroutine_ != null) {
            GameSystem.instance.coroutine_manager.Stop(count_down_coroutine_);
        }
 
        if ( day_display ) {
            localize_label_.SetText(remain_time_.ToString());

            // Whole days, truncated: 200000 s gives 2. This text is set once and does not tick.
            int day = (int)(remain_time_ / (float)MenuCountDown.day);
            string[] day_text = new string[] { day.ToString(), day.ToString(), day.ToString() };
            localize_label_.InsertText = day_text;
            localize_label_.Key = "count_down_day";
        } else {
            count_down_coroutine_ = GameSystem.instance.coroutine_manager.Run(CountDownCoroutine());
        }
    }

    void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus) {
            pause_time_ = Time.unscaledTime;
        } else {
            float temp_pause_time = 0;
            try {
                temp_pause_time = Time.unscaledTime - pause_time_;
                temp_pause_time = Mathf.Max(0, temp_pause_time);
            } catch (System.Exception e) {
                Debug.Log(e.Message);
                temp_pause_time = 0;
                GameSystem.instance.coroutine_manager.Stop(count_down_coroutine_);
                SetStartCountDown((int)remain_time_, time_of_get_data_);
            }
            // On resume the paused span is taken off the remaining time, and pause_time_ is then
            // reset.
            remain_time_ -= temp_pause_time;
            pause_time_ = 0;
        }
    }


	private ManagedCoroutine count_down_coroutine_ = null;
    private IEnumerator CountDownCoroutine()
    {
        while (true)
        {
            remain_time_ -= Time.unscaledDeltaTime;

            float temp_rest_time = remain_time_;
            if ( temp_rest_time <= 0 )
            {
                StopCountDown();
                break;
            }
            // Casting before dividing gives whole hours and minutes, while %= keeps the fraction.
            // For example, 3725.4 s gives 01:02:05.
            int remain_hour = (int)temp_rest_time / hour;
            temp_rest_time %= hour;
            int remain_min = (int)temp_rest_time / min;
            temp_rest_time %= min;
            int remain_sec = (int)temp_rest_time;

            string[] rest_time_text = new string[] { string.Format("{0:D2}", remain_hour), string.Format("{0:D2}", remain_min), string.Format("{0:D2}", remain_sec) };
            localize_label_.InsertText = rest_time_text;
            localize_label_.Key = "count_down_timer";

            yield return null;
        }
    }

    /// <summary>
    /// Called from inside the coroutine, which then breaks out, so the label ends on 00:00:00.
    /// </summary>
    void StopCountDown()
    {
        string[] text = new string[] { "00", "00", "00" };
        localize_label_.InsertText = text;
        localize_label_.Key = "count_down_timer";
        GameSystem.instance.coroutine_manager.Stop(count_down_coroutine_);
    }

    public void Clear()
    {
        if (count_down_coroutine_ != null)
        {
            GameSystem.instance.coroutine_manager.Stop(count_down_coroutine_);
        }
        localize_label_.Key = string.Empty;
        localize_label_.SetText(string.Empty);
    }

    /// <summary>
    /// 残り時間が一日以上の時はtrue
    /// </summary>
    bool IsPeriodMoreOneDay(float remine_time)
    {
       // The comparison is strictly greater, so exactly 86400 s uses the timer, which then starts
       // at 24:00:00.
       if( remine_time > day)
        { return true; }
        else
        { return false; }
    }

}
