/*
 * Runs one HTTP request per job as a coroutine on this component. SetHttpJobParam copies the job's
 * retry and timeout settings. Begin is accepted only when a job is set and status is IDLE; it
 * starts StartHttpRequest. That coroutine polls the WWW each frame, feeds its progress to
 * HttpElapseTime and recreates the WWW after each stall until the retry limit is reached. It then
 * reports to the job's receiver through TimeOut, Failure, or decode followed by Success. Status
 * ends at TIME_OUT, ERROR or SUCCESS and stays there, so ResetHttpRequest must run before another
 * Begin.
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics;


namespace WebClient
{
    public class HttpRequest : MonoBehaviour
    {

        private HttpRequestStatus _status;
        private float _progress;
        private int _retry_cnt;

        private HttpElapseTime _elapseTime;

        private WWW _www;
        private HttpJobParam _param;
        /// <summary>
        /// Set by Begin and cleared on each ending path and by ResetHttpRequest; disConnection
        /// alone leaves it true until the coroutine handles the request.
        /// </summary>
        public bool is_buzy;
        /// <summary>
        /// Retries after the first attempt: with 1, a stall creates one new WWW and a second stall
        /// ends in TIME_OUT, so N allows N+1 attempts.
        /// </summary>
        private int _MaxRetryCount = 1;


        public HttpRequest()
        {

        }

        #region Properties
        public bool IsConnect
        {
            get { return GetStatus == HttpRequestStatus.BUZY; }// ポスティング中 
        }

        public HttpRequestStatus GetStatus
        {
            get { return _status; }
        }

        public float GetProgress
        {
            get { return _progress; }
        }

        public HttpJobParam GetJobParam
        {
            get { return _param; }
        }

        public int MaxRetryCnt
        {
            get { return _MaxRetryCount; }
            set { _MaxRetryCount = value; }
        }

        public int TimeOut
        {
            get { return _elapseTime.TimeOutTime; }
            set { _elapseTime.TimeOutTime = value; }
        }

        #endregion


        void Awake()
        {
            enabled = false;

            // Created here, so TimeOut and SetHttpJobParam throw NullReferenceException if used
            // before Awake has run.
            _elapseTime = new HttpElapseTime();
        }


        void Start()
        {

        }

        /// <summary>
        /// 渡されたパラメータから、Jobパラメータを生成
        /// </summary>
        /// <param name="param">Send parameter.</param>
        public void SetHttpJobParam(HttpJobParam param)
        {
            _param = param;
            MaxRetryCnt = param.retry_;
            _elapseTime.TimeOutTime = param.timeOut_;
        }



        /// <summary>
        /// WWWを生成
        /// </summary>
        /// <param name="url">URL</param>
        /// <param name="form">WWWForm</param>
        void createWWW(string url, WWWForm form)
        {
            // Unity's WWW sends GET without a form and POST with one.
            if (form == null)
            {
                _www = new WWW(url);
            }
            else
            {
                _www = new WWW(url, form);
            }
        }

        /// <summary>
        /// 諸々のパラメータ初期化
        /// </summary>
        public void ResetHttpRequest()
        {
            // While BUZY, only a disconnect is requested. The coroutine sees DISCONNECT on its
            // next frame, disposes the WWW and calls this method again, which then takes the else
            // branch and sets IDLE; Begin is refused in between.
            if (IsConnect)
            {
                disConnection();
            }
            else
            {
                _status = HttpRequestStatus.IDLE;
            }
            _progress = 0;
            _MaxRetryCount = 1;
            _retry_cnt = 0;
            _elapseTime.ResetStopWatch();
            _param = null;
            is_buzy = false;
        }

        /// <summary>
        /// 通信状態にあるのなら、切断リクエスト
        /// </summary>
        public void disConnection()
        {
            _status = HttpRequestStatus.DISCONNECT;
        }

        /// <summary>
        /// コルーチンでPOSTを開始
        /// </summary>
        /// <returns>プロセスが正常に動作しているのか<c>true</c>, if begin was successful, <c>false</c> otherwise.</returns>
        public bool Begin()
        {
            if (_param == null)
            {
                return false;
            }
            if (GetStatus != HttpRequestStatus.IDLE)
            {
                return false;
            }
            is_buzy = true;
            // URL, receiver and form are passed as arguments, so the coroutine keeps working after
            // ResetHttpRequest clears _param.
            StartCoroutine(StartHttpRequest(_param.url_, _param.receive_, _param.form_));
            return true;
        }

        /// <summary>
        /// HTTP通信開始
        /// </summary>
        /// <returns>The http request.</returns>
        /// <param name="url">URL.</param>
        /// <param name="form">POSTフォーム.</param>
        IEnumerator StartHttpRequest(string url, HttpReceiveInterface receive, WWWForm form = null)
        {
            _status = HttpRequestStatus.BUZY;
            _retry_cnt = 0;

            //WWW生成
            createWWW(url, form);

            while (!_www.isDone)
            {
                //切断リクエストあり
                if (_status == HttpRequestStatus.DISCONNECT)
                {
                    _www.Dispose();
                    ResetHttpRequest();
                    yield break;
                }
                _progress = _www.progress;
                // false means progress has not moved for TimeOut milliseconds; the WWW is dropped
                // and a fresh one repeats the request.
                if (!_elapseTime.IsInCommunication(_progress))
                {
                    _www.Dispose();
                    if (_retry_cnt >= _MaxRetryCount)
                    {
                        UnityEngine.Debug.LogError("Retry失敗");
                        receive.TimeOut();
                        _status = HttpRequestStatus.TIME_OUT;
                        is_buzy = false;
                        yield break;
                    }
                    _retry_cnt++;
                    createWWW(url, form);
                }
                // Polls once per frame, while the stall limit is still measured in real
                // milliseconds by the stopwatch.
                yield return 0;
            }
            //終了
            _progress = _www.progress;
            bool is_error = false;

            //エラーがないか
            if (_www.error != null)
            {
                is_error = true;
            }

            //エラーがあったらならFailure
            if (is_error)
            {
                UnityEngine.Debug.LogError(_www.error);
                receive.Failure(_www);
                _status = HttpRequestStatus.ERROR;
                is_buzy = false;
                yield break;
            }

            // Decoding may span frames; the loop waits until isDecoding is false before
            // setJsonData and Success run.
            receive.decode(_www.text);//データを複合化

            while (receive.isDecoding())
            {
                //複合化しているのでループ
                yield return 0;
            }
            receive.setJsonData();

            receive.Success(_www);
            // Disposed only after Success, so the receiver can still read the WWW inside that
            // call.
            _www.Dispose();
            _status = HttpRequestStatus.SUCCESS;
            is_buzy = false;
        }

        /// <summary>
        /// HttpElapseTime.Dispose clears its stopwatch, so ResetHttpRequest or another request
        /// after this throws NullReferenceException.
        /// </summary>
        public void Dispose()
        {
            if (_www != null)
            {
                _www.Dispose();
            }
            _elapseTime.Dispose();
        }
    }
}
