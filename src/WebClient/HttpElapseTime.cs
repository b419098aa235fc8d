/*
 * Detects a stalled transfer from the progress values that the caller passes in, one per call to
 * IsInCommunication. A changed value is stored and stops the stopwatch. An unchanged value starts
 * the stopwatch. Once the stopwatch has run for TimeOutTime milliseconds, the call resets it and
 * returns false. The limit therefore measures time without progress, not total transfer time.
 */
using UnityEngine;
using System.Diagnostics;


namespace WebClient
{
    public class HttpElapseTime
    {
        private float _progress;
        private Stopwatch _stop_watch;
        /// <summary>
        /// Milliseconds of unchanged progress allowed before a stall is reported; HttpRequest
        /// overwrites it with the job's timeOut_.
        /// </summary>
        private int _TimeOutTime = 10000;

        #region

        public HttpElapseTime()
        {
            Initialization();
        }

        /// <summary>
        /// タイムアウト時間
        /// </summary>
        /// <value>The time out time.</value>
        public int TimeOutTime
        {
            get { return _TimeOutTime; }
            set { _TimeOutTime = value; }
        }

        /// <summary>
        /// 経過時間の初期化
        /// </summary>
        public void ResetStopWatch()
        {
            if (_stop_watch.IsRunning)
            {
                _stop_watch.Stop();
                _stop_watch.Reset();
            }
            _progress = 0;
        }

        #endregion

        /// <summary>
        /// 初期化Initialization
        /// </summary>
        void Initialization()
        {
            _stop_watch = new Stopwatch();

            _progress = 0;
        }

        /// <summary>
        /// 通信状態:インフレームが経過中か
        /// </summary>
        /// <returns><c>true</c>, if communication was in, <c>false</c> otherwise.</returns>
        /// <param name="www_progress">Www progress.</param>
        public bool IsInCommunication(float www_progress)
        {
            // Example with TimeOutTime 10000: progress 0.2 then 0.2 starts the watch, and further
            // 0.2 values keep returning true until 10000 ms pass; then one call returns false and
            // clears the watch, while a change such as 0.3 at any point resets it.
            if (_progress != www_progress)
            {
                //動作しているのに経過時間計測が動作している場合
                if (_stop_watch.IsRunning)
                {
                    ResetStopWatch();
                }
                //通常フレーム経過状態
                _progress = www_progress;
                return true;
            }
            else
            {
                //進捗が変化しなかった時に経過時間を起動経過時間がタイムアウトに達したらfalse
                if (!_stop_watch.IsRunning)
                {
                    _stop_watch.Start();
                    return true;
                }
                else
                {
                    if (_stop_watch.ElapsedMilliseconds >= TimeOutTime )
                    {
                        ResetStopWatch();
                        return false;
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Clearing the stopwatch means any later call on this object throws
            // NullReferenceException, so this must be its last use.
            _stop_watch = null;
        }

    }
}
